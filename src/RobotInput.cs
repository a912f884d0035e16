/*
 * Samples the local mouse and keyboard into an Input_Device_Status_TC about every 0.033 seconds.
 * It sends that status to ThreadPool.VideoPortLoop, and it sends a field-by-field
 * Input_Device_Status_RC copy to ThreadPool.PortLoop. Update checks three conditions first: the
 * game is in Relay status, user input is disabled, or the first performance entry decodes to a
 * fixed type string. In any of those cases it posts an all-zero RC status to MainLoop on every
 * frame, sends nothing, and returns. Awake publishes the static Instance, and Start caches
 * ClientDataManager.Instance, which Update reads.
 */
using System;
using UnityEngine;

public class RobotInput : MonoBehaviour
{
	/// <summary>
	/// Accumulates frame time between sends; the send period is 0.033 seconds.
	/// </summary>
	private float sendMoveTime;
	private ClientDataManager m_data;
	private static RobotInput m_instance;

    //RC程序发送的标识包序号
    public short seqnum = 0;//所有发送的UDP包的序号要保证连续  上电从1开始

	/// <summary>
	/// Null until some RobotInput runs Awake; if a second instance wakes, it replaces the first.
	/// </summary>
	public static RobotInput Instance
	{
		get { return m_instance; }
	}

	private void Awake()
	{
		m_instance = this;
	}

	void Start()
	{
		m_data = ClientDataManager.Instance;
	}


	/// <summary>
	/// Fields that no branch sets, such as the button flags when the buttons are up, keep their
	/// default values of zero.
	/// </summary>
	private Input_Device_Status_TC GetInputStatus()
	{
		Input_Device_Status_TC input = new Input_Device_Status_TC();
		float x;
		float y;

		x = Input.GetAxis("Mouse X");
		y = Input.GetAxis("Mouse Y");

		// Raw axis values inside plus or minus 0.001 become exactly 0; other values are scaled and
		// then truncated by the Int16 cast, so x = 0.5 with MouseSensitive 50 gives 0.5 * 60 * 50
		// / 100 = 15.
		if (-0.001f < x && x < 0.001f)
		{
			input.mouse_x = 0;
		}
		else
		{
	  // 60是人为设定；DataManager.Instance.MouseSensitive / 100为界面可设的灵敏度参数
			input.mouse_x = (Int16)(x* 60 * DataManager.Instance.MouseSensitive / 100);
		}

		if (-0.001f < y && y < 0.001f)
		{
			input.mouse_y = 0;
		}
		else
		{
			// The factor is negated, so upward mouse motion, which is positive on Mouse Y, is sent
			// as a negative mouse_y; y = 0.5 with sensitivity 100 gives -30.
			input.mouse_y = (Int16)(y * (-60 * DataManager.Instance.MouseSensitive / 100));
		}
        // Scroll is scaled by 100 with no dead zone; 0.1 gives 10, and any magnitude under 0.01
        // truncates to 0.
        input.mouse_z = (Int16)(Input.GetAxis("Mouse ScrollWheel") * 100 );


		if (Input.GetKey(KeyCode.Mouse0))
		{
			input.left_button_down = 1;
		}
		if (Input.GetKey(KeyCode.Mouse1))
		{
			input.right_button_down = 1;
		}
		// Builds a 16-bit mask with one bit per key, where either Shift or either Control sets its
		// bit, so W plus LeftShift gives 1 | 16 = 17.
		UInt16 value = 0;
		if (Input.GetKey(KeyCode.W))
		{
			value = (UInt16)(value | 1);
		}
		if (Input.GetKey(KeyCode.S))
		{
			value = (UInt16)(value | 2);
		}
		if (Input.GetKey(KeyCode.A))
		{
			value = (UInt16)(value | 4);
		}
		if (Input.GetKey(KeyCode.D))
		{
			value = (UInt16)(value | 8);
		}
		if (Input.GetKey(KeyCode.LeftShift)|| Input.GetKey(KeyCode.RightShift))
		{
			value = (UInt16)(value | 16);
		}
		if (Input.GetKey(KeyCode.LeftControl)|| Input.GetKey(KeyCode.RightControl))
		{
			value = (UInt16)(value | 32);
		}
		if (Input.GetKey(KeyCode.Q))
		{
			value = (UInt16)(value | 64);
		}
		if (Input.GetKey(KeyCode.E))
		{
			value = (UInt16)(value | 128);
		}
		if (Input.GetKey(KeyCode.R))
		{
			value = (UInt16)(value | 256);
		}
		if (Input.GetKey(KeyCode.F))
		{
			value = (UInt16)(value | 512);
		}
		if (Input.GetKey(KeyCode.G))
		{
			value = (UInt16)(value | 1024);
		}
		if (Input.GetKey(KeyCode.Z))
		{
			value = (UInt16)(value | 2048);
		}
		if (Input.GetKey(KeyCode.X))
		{
			value = (UInt16)(value | 4096);
		}
		if (Input.GetKey(KeyCode.C))
		{
			value = (UInt16)(value | 8192);
		}
		if (Input.GetKey(KeyCode.V))
		{
			value = (UInt16)(value | 16384);
		}
		if (Input.GetKey(KeyCode.B))
		{
			value = (UInt16)(value | 32768);
		}
		input.keyboard_value = value;
		input.reserved = 0;

		return input;
	}

	void Update()
	{
        // Checked before the input-disabled test; it posts a zero status on every frame without
        // throttling and leaves sendMoveTime untouched, so no port send happens.
        if (m_data.GameProgressStatus == ClientGameProgressStatus.Relay)
        {
            Input_Device_Status_RC emptyStatus_rc;
            emptyStatus_rc = default(Input_Device_Status_RC);
           
            emptyStatus_rc.mouse_x = 0;
            emptyStatus_rc.mouse_y = 0;
            emptyStatus_rc.mouse_z = 0;
            emptyStatus_rc.left_button_down = 0;
            emptyStatus_rc.right_button_down = 0;
            emptyStatus_rc.keyboard_value = 0;
            emptyStatus_rc.reserved = 0;


            ThreadPool.MainLoop.PostEvent(new InputDeviceRecordRCEvent(emptyStatus_rc));
            return;

        }
        //显示优先级要高于禁用控制，如果有禁用权，刚好来到化身选择界面
        //会出现控制输入不禁用的问题
        if (!GameManager.Instance.bReadUserInput)
		{
			Input_Device_Status_RC emptyStatus_rc;
			emptyStatus_rc = default(Input_Device_Status_RC);

			emptyStatus_rc.mouse_x = 0;
			emptyStatus_rc.mouse_y = 0;
			emptyStatus_rc.mouse_z = 0;
			emptyStatus_rc.left_button_down = 0;
			emptyStatus_rc.right_button_down = 0;
			emptyStatus_rc.keyboard_value = 0;
			emptyStatus_rc.reserved = 0;

			ThreadPool.MainLoop.PostEvent(new InputDeviceRecordRCEvent(emptyStatus_rc));
			return;
		}

        else if (m_data.rdata.performance.data != null)//多机换套模式下，其他机器人是自动底盘的，控制包为空
        {
            
            // Reads only entry 0 of the performance data and compares its decoded type with a
            // fixed string.
            if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "自动底盘")
            {
                
            Input_Device_Status_RC emptyStatus_rc;
            emptyStatus_rc = default(Input_Device_Status_RC);

            emptyStatus_rc.mouse_x = 0;
            emptyStatus_rc.mouse_y = 0;
            emptyStatus_rc.mouse_z = 0;
            emptyStatus_rc.left_button_down = 0;
            emptyStatus_rc.right_button_down = 0;
            emptyStatus_rc.keyboard_value = 0;
            emptyStatus_rc.reserved = 0;
            
            ThreadPool.MainLoop.PostEvent(new InputDeviceRecordRCEvent(emptyStatus_rc));
                return;
                }

        }

        // Subtracting the period instead of resetting keeps the average rate. Frames of 0.02
        // seconds reach 0.04, send once, and carry 0.007 into the next frame. A single frame
        // longer than the period still produces only one send.
        sendMoveTime += Time.deltaTime;
		if (sendMoveTime > 0.033f)
		{
			sendMoveTime -= 0.033f;
            Input_Device_Status_TC currentStatus = GetInputStatus();
            seqnum++;
            ThreadPool.VideoPortLoop.PostEvent(new SendTCInputStatusEvent(currentStatus));


            // A plain field copy, so the RC packet holds exactly the same values as the TC status
            // sent above.
            Input_Device_Status_RC currentStatus_rc;
			currentStatus_rc = default(Input_Device_Status_RC);
			currentStatus_rc.mouse_x = currentStatus.mouse_x;
			currentStatus_rc.mouse_y = currentStatus.mouse_y;
			currentStatus_rc.mouse_z = currentStatus.mouse_z;
			currentStatus_rc.left_button_down = currentStatus.left_button_down;
			currentStatus_rc.right_button_down = currentStatus.right_button_down;
			currentStatus_rc.keyboard_value = currentStatus.keyboard_value;
			currentStatus_rc.reserved = currentStatus.reserved;

            ThreadPool.PortLoop.PostEvent(new SendRCInputStatusEvent(currentStatus_rc));

        }
    }
}
