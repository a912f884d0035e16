/*
 * Draws server-sent custom shapes and text on a Vectrosity canvas and keeps a per-layer record of
 * them. Start builds the colour palette and ten layer dictionaries, and computes screen scale
 * factors from a 1920×1080 reference. It then adds and clears a hidden graphic and subscribes to
 * server-to-client messages. OnCommunicationByServer filters by receiver, and OnCommunication
 * picks a payload struct by dataid and passes each record to DrawCustomUI. DrawCustomUI adds,
 * replaces or deletes entries keyed by layer and hex name and keeps m_customUINum in step, while
 * Add_UI builds the VectorLine objects and Del_UI destroys them by name under VectorLine_Canvas.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class CustomUICtl : MonoBehaviour
{

    // 颜色定义
    List<Color> UI_Color;
    /// <summary>
    /// Red and blue are not palette entries themselves: DrawCustomUI copies one of them into slot 0
    /// from ClientTeamID, where 0 gives red and any other value gives blue.
    /// </summary>
    Color UI_color_red = new Color(255 / 255f, 69 / 255f, 69 / 255f, 1);
    Color UI_color_blue = new Color(46 / 255f, 168 / 255f, 223 / 255f, 1);
    Color UI_color_yellow = new Color(255 / 255f, 238 / 255f, 69 / 255f, 1);
    Color UI_color_green = new Color(168 / 255f, 253 / 255f, 45 / 255f, 1);
    Color UI_color_orange = new Color(255 / 255f, 163 / 255f, 8 / 255f, 1);
    Color UI_color_purple = new Color(240 / 255f, 41 / 255f, 247 / 255f, 1);
    Color UI_color_pink = new Color(255 / 255f, 100 / 255f, 142 / 255f, 1);
    Color UI_color_cyan = new Color(69 / 255f, 1, 243 / 255f, 1);
    Color UI_color_black = new Color(0, 0, 0);
    Color UI_color_white = new Color(1, 1, 1);
    Color UI_color_main;

    /// <summary>
    /// Layers are indices 0 to 9. DrawCustomUI drops any request other than delete-all whose layer
    /// falls outside that range.
    /// </summary>
    int MAX_CustomUI_Layer = 10;
    /// <summary>
    /// Cap on graphics held across all layers together; adds beyond 200 are skipped without error.
    /// </summary>
    int Max_CustomUINum = 200;

    int screen_width;
    int screen_height;

    public GameObject VectorLine_Canvas;
    public Canvas VectorLine_Canvas_ins;

    Mask Custom_UI_Mask;
    Image Custom_UI_Image;

    public Sprite CustomUISprite;

    /// <summary>
    /// Ratio of the real screen to the 1920×1080 reference, set in Start and applied to every
    /// coordinate in Add_UI.
    /// </summary>
    float width_scale;
    float height_scale;


    /// <summary>
    /// One dictionary per layer, keyed by the hex form of graphic_name, so the same name can exist
    /// in different layers at once.
    /// </summary>
    List<Dictionary<string, CustomUIRawData>> Custom_UI;

    int m_customUINum;      // 当前绘制的自定义UI数量

    ClientDataManager m_data;
    INotifier notifier;

    // Use this for initialization
    void Start()
    {
        UI_Color = new List<Color>();
        UI_Color.Add(UI_color_main);
        UI_Color.Add(UI_color_yellow);
        UI_Color.Add(UI_color_green);
        UI_Color.Add(UI_color_orange);
        UI_Color.Add(UI_color_purple);
        UI_Color.Add(UI_color_pink);
        UI_Color.Add(UI_color_cyan);
        UI_Color.Add(UI_color_black);
        UI_Color.Add(UI_color_white);


        Custom_UI = new List<Dictionary<string, CustomUIRawData>>();
        for (int count = 0; count < MAX_CustomUI_Layer; count++)
        {
            Custom_UI.Add(new Dictionary<string, CustomUIRawData>());
        }



        m_data = ClientDataManager.Instance;
        // 获取分辨率
        screen_width = Screen.width;
        screen_height = Screen.height;

        // 按照1920*1080的分辨率绘制，分辨率不同时需要按照比例转换到当前的分辨率
        width_scale = screen_width / 1920f;
        // On a 1280×720 screen both factors are 2/3, so a reference x of 1920 maps to 1280.
        height_scale = screen_height / 1080f;


        // The palette, layer dictionaries, data manager and scale factors must all be ready before
        // this call, because it runs through DrawCustomUI and Add_UI, which read each of them.
        InitDrawCustomUICanvas();

        // Network data reaches DrawCustomUI through this subscription to server-to-client events.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.ServerToClient, OnCommunicationByServer);
    }

    /// <summary>
    /// 绘制测试图形
    /// </summary>
    public void DrawTest()
    {
        // Coordinates are in 1920×1080 reference space, so these three 20-wide lines on layer 1
        // form the two screen diagonals and a horizontal line through the middle at any
        // resolution.
        CustomUIRawData testA = new CustomUIRawData();
        testA.operate_type = 1;
        testA.graphic_type = 0;
        testA.layer = 1;
        testA.start_x = 0;
        testA.start_y = 0;
        testA.width = 20;
        testA.end_x = 1920;
        testA.end_y = 1080;
        testA.graphic_name = Encoding.ASCII.GetBytes("aaa");
        DrawCustomUI(testA);

        CustomUIRawData testB = new CustomUIRawData();
        testB.operate_type = 1;
        testB.graphic_type = 0;
        testB.layer = 1;
        testB.start_x = 0;
        testB.start_y = 1080;
        testB.width = 20;
        testB.end_x = 1920;
        testB.end_y = 0;
        testB.graphic_name = Encoding.ASCII.GetBytes("aba");
        DrawCustomUI(testB);

        CustomUIRawData testC = new CustomUIRawData();
        testC.operate_type = 1;
        testC.graphic_type = 0;
        testC.layer = 1;
        testC.start_x = 0;
        testC.start_y = 540;
        testC.width = 20;
        testC.end_x = 1920;
        testC.end_y = 540;
        testC.graphic_name = Encoding.ASCII.GetBytes("abaa");
        DrawCustomUI(testC);


    }

    /// <summary>
    /// 删除所有图层的ICON
    /// </summary>
    public void DeleteTest()
    {
        CustomUIRawData test = new CustomUIRawData();
        // Operate type 5 ignores layer and name, so an otherwise empty record is enough to clear
        // every layer.
        test.operate_type = 5;
        DrawCustomUI(test);
    }


    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// 绘制一个隐藏的图标，防止在开局时将图标删除后无法绘制新图标，并同步更新
    /// </summary>
    void InitDrawCustomUICanvas()
    {
        // Adds a rectangle (graphic_type 1) on layer 1, then reuses the same record with operate
        // type 5, so the canvas ends with no graphics and the counter back at zero.
        CustomUIRawData init_CustomUI = new CustomUIRawData();
        init_CustomUI.operate_type = 1;
        init_CustomUI.graphic_type = 1;
        init_CustomUI.layer = 1;
        init_CustomUI.start_x = 0;
        init_CustomUI.start_y = 0;
        init_CustomUI.width = 20;
        init_CustomUI.end_x = 1;
        init_CustomUI.end_y = 1;
        init_CustomUI.graphic_name = new byte[3];
        DrawCustomUI(init_CustomUI);

        // The canvas is looked up by name when it is not assigned in the inspector. Del_UI
        // searches for graphics under it, so it must be set before any modify or delete.
        if (VectorLine_Canvas == null)
        {
            VectorLine_Canvas = GameObject.Find("VectorCanvas");
        }
        init_CustomUI.operate_type = 5;
        DrawCustomUI(init_CustomUI);
    }
    /// <summary>
    /// 绘制自定义图形
    /// </summary>
    /// <param name="UI_data"></param>
    public void DrawCustomUI(CustomUIRawData UI_data, byte[] text = null)
    {
        // Dispatches on operate_type: 1 adds, 2 replaces, 3 deletes one graphic, 4 clears one
        // layer and 5 clears everything. Any other value only refreshes the team colour.
        int OperateType = Convert.ToInt32(UI_data.operate_type);
        // Slot 0 is refreshed on every call, so team-coloured graphics follow the current
        // ClientTeamID.
        UI_Color[0] = m_data.ClientTeamID == 0 ? UI_color_red : UI_color_blue;
        int layer = 0;
        string name = "";
        // Delete-all needs no layer, so validation is skipped and layer stays 0 for it.
        if (OperateType != 5)
        {
            layer = Convert.ToInt32(UI_data.layer);
            if (layer >= MAX_CustomUI_Layer || layer < 0) return;
        }

        // Only operations 1 to 3 use a name. For example, graphic_name bytes of "aaa" (0x61 each)
        // become "616161" once BitConverter's dashes are removed.
        if (OperateType < 4 && UI_data.graphic_name != null)
        {
            name = BitConverter.ToString(UI_data.graphic_name).Replace("-", string.Empty);
        }
        // 操作类型分类操作
        switch (OperateType)
        {
            // 增加图元
            case 1:
                // A name already in this layer, or a full 200-graphic budget, makes the add a
                // silent no-op. The record is stored and counted even if Add_UI then draws nothing
                // because the width is zero or the graphic type is unknown.
                if (!Custom_UI[layer].ContainsKey(name) && m_customUINum < Max_CustomUINum)
                {
                    Custom_UI[layer].Add(name, UI_data);
                    Add_UI(name, UI_data, text);
                    m_customUINum++;
                    Debuger.Log(DebugLogEnum.GAMESERVICE, "UI增加: " + m_customUINum);
                }

                break;
            // 修改图元
            case 2:
                if (Custom_UI[layer].ContainsKey(name))
                {
                    // Replace destroys the old drawing and draws the new record under the same
                    // name. The count does not change, because one entry replaces another.
                    Del_UI(name);
                    Custom_UI[layer][name] = UI_data;
                    Add_UI(name, UI_data, text);
                    return;
                }

                break;
            // 删除图元
            case 3:
                // Deleting a name that is not in this layer does nothing and leaves the count
                // alone.
                if (Custom_UI[layer].ContainsKey(name))
                {
                    Custom_UI[layer].Remove(name);
                    Del_UI(name);
                    m_customUINum--;
                }

                break;
            // 删除图层
            case 4:
                // The count is taken before Clear so it can be subtracted from the running total
                // afterwards.
                int NumDel = Custom_UI[layer].Count;
                foreach (var UI_item in Custom_UI[layer])
                {
                    // Drawings are destroyed while iterating, and the dictionary is cleared only
                    // after the loop, because changing it inside foreach would throw.
                    Del_UI(UI_item.Key);
                }
                Custom_UI[layer].Clear();
                m_customUINum = m_customUINum - NumDel;
                break;
            // 删除操作
            case 5:
                for (int count = 0; count < MAX_CustomUI_Layer; count++)
                {
                    Custom_UI[count].Clear();
                }
                // childCount is captured first and child 0 is taken on each pass, because
                // DestroyImmediate removes the child at once and the next child shifts into index
                // 0.
                int childCount = transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    GameObject targetGameObject = this.transform.GetChild(0).gameObject;

                    // The Vectrosity line is torn down and its components removed before the
                    // GameObject itself is destroyed; Del_UI does the same for a single name.
                    if (targetGameObject.GetComponent<VectorObject2D>() != null)
                    {
                        targetGameObject.GetComponent<VectorObject2D>().Destroy();
                        DestroyImmediate(targetGameObject.GetComponent<VectorObject2D>());
                        DestroyImmediate(targetGameObject.GetComponent<CanvasRenderer>());
                    }

                    DestroyImmediate(targetGameObject);
                }
                m_customUINum = 0;
                break;
        }
    }
    /// <summary>
    /// 增加自定义UI实现
    /// </summary>
    /// <param name="name"></param>
    /// <param name="tmpUIData"></param>
    void Add_UI(string name, CustomUIRawData tmpUIData, byte[] text = null)
    {
        // 根据屏幕分辨率适配点位置
        int width = (int)(Convert.ToInt32(tmpUIData.width) * width_scale);
        // The casts truncate: with a scale of 2/3, a width of 20 becomes 13 and a start_x of 100
        // becomes 66. The radius is scaled by width only, so circles keep their shape when the
        // aspect ratio differs from 16:9.
        tmpUIData.start_x = (UInt16)(tmpUIData.start_x * width_scale);
        tmpUIData.start_y = (UInt16)(tmpUIData.start_y * height_scale);
        tmpUIData.end_x = (UInt16)(tmpUIData.end_x * width_scale);
        tmpUIData.end_y = (UInt16)(tmpUIData.end_y * height_scale);
        tmpUIData.radius = (UInt16)(tmpUIData.radius * width_scale);

        int graphic_type = Convert.ToInt32(tmpUIData.graphic_type);
        // color indexes UI_Color, so it must lie in 0 to 8.
        int color = Convert.ToInt32(tmpUIData.color);
        // 线宽参数为零不绘制
        if (0 != width)
        {
            // 增加自定义UI
            switch (graphic_type)
            {
                // Type 0 is a straight segment from the start point to the end point.
                case 0:
                    // init VectorLine
                    var line = new List<Vector2>();
                    line.Add(new Vector2(tmpUIData.start_x, tmpUIData.start_y));
                    line.Add(new Vector2(tmpUIData.end_x, tmpUIData.end_y));
                    VectorLine ClU_Line = new VectorLine(name, line, width, LineType.Discrete, Joins.Weld);
                    ClU_Line.SetColor(UI_Color[color]);
                    ClU_Line.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Line.Draw();
                    // 显示调整
                    ClU_Line.rectTransform.anchoredPosition3D = Vector3.zero;
                    // Each branch ends by setting the line's rect to zero anchored offset and unit
                    // scale, so only the point coordinates decide where it appears.
                    ClU_Line.rectTransform.localScale = Vector3.one;
                    break;

                // Type 1 treats start and end as opposite corners. Eight points are reserved
                // because a discrete rectangle is four two-point segments.
                case 1:
                    VectorLine ClU_Rec = new VectorLine(name, new List<Vector2>(8), width, LineType.Discrete, Joins.Weld);
                    ClU_Rec.MakeRect(new Vector2(tmpUIData.start_x, tmpUIData.start_y), new Vector2(tmpUIData.end_x, tmpUIData.end_y));
                    ClU_Rec.SetColor(UI_Color[color]);
                    ClU_Rec.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Rec.Draw();
                    // 显示调整
                    ClU_Rec.rectTransform.anchoredPosition3D = Vector3.zero;
                    ClU_Rec.rectTransform.localScale = Vector3.one;
                    break;

                case 2:
                    // Type 2 centres a circle on the start point with the scaled radius. Unlike
                    // the other shapes, it uses no weld joins.
                    VectorLine ClU_Circle = new VectorLine(name, new List<Vector2>(200), width, LineType.Discrete);
                    ClU_Circle.MakeCircle(new Vector2(tmpUIData.start_x, tmpUIData.start_y), tmpUIData.radius);
                    ClU_Circle.SetColor(UI_Color[color]);
                    ClU_Circle.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Circle.Draw();
                    // 显示调整
                    ClU_Circle.rectTransform.anchoredPosition3D = Vector3.zero;
                    ClU_Circle.rectTransform.localScale = Vector3.one;
                    break;

                case 3:
                    VectorLine ClU_Ellipse = new VectorLine(name, new List<Vector2>(200), width, LineType.Discrete, Joins.Weld);
                    // Type 3 uses end_x and end_y as the two ellipse radii rather than as a point,
                    // so they pass through the same width and height scaling.
                    ClU_Ellipse.MakeEllipse(new Vector2(tmpUIData.start_x, tmpUIData.start_y), tmpUIData.end_x, tmpUIData.end_y);
                    ClU_Ellipse.SetColor(UI_Color[color]);
                    ClU_Ellipse.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Ellipse.Draw();
                    // 显示调整
                    ClU_Ellipse.rectTransform.anchoredPosition3D = Vector3.zero;
                    ClU_Ellipse.rectTransform.localScale = Vector3.one;
                    break;

                case 4:
                    VectorLine ClU_Arc = new VectorLine(name, new List<Vector2>(200), width, LineType.Discrete, Joins.Weld);
                    // Type 4 is an arc with end_x and end_y as radii, spanning from start_angle to
                    // end_angle.
                    ClU_Arc.MakeArc(new Vector2(tmpUIData.start_x, tmpUIData.start_y), tmpUIData.end_x, tmpUIData.end_y,
                        tmpUIData.start_angle, tmpUIData.end_angle);
                    ClU_Arc.SetColor(UI_Color[color]);
                    ClU_Arc.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Arc.Draw();
                    // 显示调整
                    ClU_Arc.rectTransform.anchoredPosition3D = Vector3.zero;
                    ClU_Arc.rectTransform.localScale = Vector3.one;
                    break;

                case 5:
                    VectorLine ClU_Text = new VectorLine(name, new List<Vector2>(3), width, LineType.Discrete, Joins.Weld);
                    // Type 5 shows innerData3 divided by 1000, so 12345 is drawn as 12.345. Type 6
                    // below shows the same field as a whole number.
                    string floatText = ((int)tmpUIData.innerData3 / 1000f).ToString();
                    ClU_Text.MakeText(floatText, new Vector2(tmpUIData.start_x, tmpUIData.start_y), tmpUIData.start_angle);
                    ClU_Text.SetColor(UI_Color[color]);
                    ClU_Text.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Text.Draw();
                    // 显示调整
                    ClU_Text.rectTransform.anchoredPosition3D = Vector3.zero;
                    ClU_Text.rectTransform.localScale = Vector3.one;
                    break;

                case 6:
                    VectorLine ClU_Int = new VectorLine(name, new List<Vector2>(3), width, LineType.Discrete, Joins.Weld);
                    var str = ((int)tmpUIData.innerData3).ToString();
                    ClU_Int.MakeText(str, new Vector2(tmpUIData.start_x, tmpUIData.start_y), tmpUIData.start_angle);
                    ClU_Int.SetColor(UI_Color[color]);
                    ClU_Int.SetCanvas(VectorLine_Canvas_ins);
                    ClU_Int.Draw();
                    // 显示调整
                    ClU_Int.rectTransform.anchoredPosition3D = Vector3.zero;
                    ClU_Int.rectTransform.localScale = Vector3.one;
                    break;
                case 7:
                    // Type 7 draws the separate text buffer, which only message 272 supplies. The
                    // text is cut to its first 30 bytes and decoded as ASCII, and nothing is drawn
                    // when it is null.
                    if (text != null)
                    {
                        VectorLine ClU_String = new VectorLine(name, new List<Vector2>(3), width, LineType.Discrete, Joins.Weld);
                        var stringlength = text.Length > 30 ? 30 : text.Length;
                        var newtext = new byte[stringlength];
                        Array.Copy(text, newtext, stringlength);
                        var str_b = Encoding.ASCII.GetString(newtext);
                        ClU_String.MakeText(str_b, new Vector2(tmpUIData.start_x, tmpUIData.start_y), tmpUIData.start_angle);
                        ClU_String.SetColor(UI_Color[color]);
                        ClU_String.SetCanvas(VectorLine_Canvas_ins);
                        ClU_String.Draw();
                        // 显示调整
                        ClU_String.rectTransform.anchoredPosition3D = Vector3.zero;
                        ClU_String.rectTransform.localScale = Vector3.one;
                    }
                    break;

                // Unknown graphic types draw nothing, although DrawCustomUI has already stored the
                // record.
                default:
                    return;
            }
        }


    }

    /// <summary>
    /// 删除图形
    /// </summary>
    /// <param name="name"></param>
    void Del_UI(string name)
    {
        // Graphics are found by the GameObject name given to VectorLine, which is the hex key. A
        // name with no matching child is ignored.
        Transform tmpUITransform = VectorLine_Canvas.transform.Find(name);
        if (tmpUITransform != null)
        {
            GameObject tmpUIGameObject = tmpUITransform.gameObject;
            if (tmpUIGameObject.GetComponent<VectorObject2D>() != null)
            {
                tmpUIGameObject.GetComponent<VectorObject2D>().Destroy();
                DestroyImmediate(tmpUIGameObject.GetComponent<VectorObject2D>());
                DestroyImmediate(tmpUIGameObject.GetComponent<CanvasRenderer>());
            }
            DestroyImmediate(tmpUIGameObject);

        }
    }


    /// <summary>
    /// Rebuilds a single-precision float from its raw bits: the 24-bit significand, including the
    /// implicit 1, is halved or doubled once per step of exponent distance from 23. For 0x3F800000
    /// the exponent is 127, and the significand 0x800000 (8388608) is halved 23 times to give 1.0;
    /// setting the top bit gives -1.0.
    /// </summary>
    public float HexToFloat(uint value)
    {
        byte symbol = (byte)(value >> 31);                      // 符号位，最高位
        UInt16 exponent = (UInt16)((value & 0x7f800000) >> 23); // 8位指数位
        float mantissa = (value & 0x007fffff) + 0x00800000;  // 有效位
        if (exponent - 127 < 23)
        {
            for (int i = 0; i < 23 - (exponent - 127); i++)
            {
                mantissa /= 2;
            }
        }
        else
        {
            for (int i = 0; i < (exponent - 127) - 23; i++)
            {
                mantissa *= 2;
            }
        }

        if (1 == symbol)
        {
            mantissa = -mantissa;
        }
        return mantissa;
    }

    #region 协议处理
    /// <summary>
    /// Parses the Communication header at offset 0 of the payload. Messages addressed to other
    /// receivers are logged with the remaining game time and dropped.
    /// </summary>
    private void OnCommunicationByServer(RecvProtoEvent recv)
    {
        CommunicationByteData proto = (CommunicationByteData)recv.proto;
        Communication tmpData = (Communication)ProtoManager.BytesToStruct(proto.data, 0, typeof(Communication));
        // 2: 接收方为客户端
        if (CommunicationUtility.GetReceiverType(tmpData.receiverid) != 2)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("[{0}] receiverid为{1},并非客户端", ClientDataManager.Instance.GameLeftTime, tmpData.receiverid));
            return;
        }

        OnCommunication(proto, tmpData);
    }

    /// <summary>
    /// Each branch reads its body struct straight after the header, at the marshalled size of
    /// Communication, and dataid selects the body type.
    /// </summary>
    private void OnCommunication(CommunicationByteData proto, Communication comm)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("[{0}] get customUI data:{1}", ClientDataManager.Instance.GameLeftTime, byteToHexStr(proto.data)));


        // 53632 carries client data fields that are copied into the shared ClientDataManager
        // rather than drawn.
        if (comm.dataid == 53632)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            ClientCustomData data = (ClientCustomData)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(ClientCustomData));
            m_data.data1 = data.data1;
            m_data.data2 = data.data2;
            m_data.data3 = data.data3;
            m_data.mask = data.mask;
        }
        else if (comm.dataid == 256)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            CustomUIDel data = (CustomUIDel)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(CustomUIDel));

            CustomUIRawData tmpData = new CustomUIRawData();

            // Deletion codes are remapped to DrawCustomUI operations: 1 clears the given layer, 2
            // clears all layers, and 0 becomes operate type 0, which DrawCustomUI performs no
            // operation for.
            if (data.operate_type == 0)
            {
                tmpData.operate_type = 0;
            }
            else if (data.operate_type == 1)
            {
                tmpData.operate_type = 4;
            }
            else if (data.operate_type == 2)
            {
                tmpData.operate_type = 5;
            }

            tmpData.layer = data.layer;                 // 删除图层

            DrawCustomUI(tmpData);
        }
        else if (comm.dataid == 257)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            // 257, 258, 259 and 260 carry one, two, five and seven graphic records. They are drawn
            // in field order, so later records in a batch see earlier ones already stored.
            CustomUIDrawOne data = (CustomUIDrawOne)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(CustomUIDrawOne));
            DrawCustomUI(data.uiRawData1);

        }
        else if (comm.dataid == 258)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            CustomUIDrawTwo data = (CustomUIDrawTwo)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(CustomUIDrawTwo));
            DrawCustomUI(data.uiRawData1);
            DrawCustomUI(data.uiRawData2);
        }
        else if (comm.dataid == 259)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            CustomUIDrawFive data = (CustomUIDrawFive)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(CustomUIDrawFive));
            DrawCustomUI(data.uiRawData1);
            DrawCustomUI(data.uiRawData2);
            DrawCustomUI(data.uiRawData3);
            DrawCustomUI(data.uiRawData4);
            DrawCustomUI(data.uiRawData5);
        }
        else if (comm.dataid == 260)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            CustomUIDrawSeven data = (CustomUIDrawSeven)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(CustomUIDrawSeven));
            DrawCustomUI(data.uiRawData1);
            DrawCustomUI(data.uiRawData2);
            DrawCustomUI(data.uiRawData3);
            DrawCustomUI(data.uiRawData4);
            DrawCustomUI(data.uiRawData5);
            DrawCustomUI(data.uiRawData6);
            DrawCustomUI(data.uiRawData7);
        }
        else if (comm.dataid == 272)
        {
            int endOffset = Marshal.SizeOf(typeof(Communication));
            CustomUIDrawText data = (CustomUIDrawText)ProtoManager.BytesToStruct(proto.data, endOffset, typeof(CustomUIDrawText));
            // 272 is the only message that passes a text buffer, which graphic type 7 uses.
            DrawCustomUI(data.uiRawData1, data.text);
        }
        else
        {
            // Any other dataid has its body decoded as UTF-8 and cut at the first NUL character.
            int endOffset = Marshal.SizeOf(typeof(Communication));
            string tmpData = Encoding.UTF8.GetString(proto.data, endOffset, proto.data.Length - endOffset);
            int index = tmpData.IndexOf('\0');
            if (index != -1)
            {
                tmpData = tmpData.Substring(0, index);

            }
        }
    }

    /// <summary>
    /// Builds the upper-case hex dump used in the receive log, two digits per byte with no
    /// separators. For example, {0x0A, 0xFF} gives "0AFF", and null gives an empty string.
    /// </summary>
    private string byteToHexStr(byte[] bytes)
    {
        string returnStr = "";
        if (bytes != null)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                returnStr += bytes[i].ToString("X2");
            }
        }
        return returnStr;
    }
    #endregion

    private float addtimer;
    private float deletetimer;
}
