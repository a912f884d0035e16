/*
 * Shows two live input panels side by side. The trigger side reflects this machine's Unity input
 * and is read every frame in Update. The control side reflects Input_Device_Status_RC records that
 * arrive through the InputDeviceRecordRC event on ThreadPool.MainLoop; RobotInput posts records of
 * that type to the same loop. Start resolves the arrow and button Image children by name and
 * subscribes the handler, and OnDestroy clears both texts and unsubscribes. Both sides use the
 * same rules: held keys are shown as concatenated names, mouse and scroll direction turn on at
 * most one arrow of each pair, and button state swaps the active and inactive sprites.
 */
using System.Linq;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

public class InputRecord : MonoBehaviour
{
	[System.Serializable]
	public class KeyCodeEvent : UnityEngine.Events.UnityEvent<KeyCode>
	{
	}

	/// <summary>
	/// Every KeyCode value below Mouse0, so mouse buttons and joystick codes are never listed in
	/// the key text; those buttons are shown through the LB and RB sprites instead.
	/// </summary>
	private static readonly KeyCode[] keyCodes = System.Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().Where(k => k < KeyCode.Mouse0).ToArray();

	public Text triggerText;
	public Text controlText;

	public GameObject TriggerMouse;
	public GameObject ControlMouse;
	public GameObject TriggerScrollwheel;
	public GameObject ControlScrollwheel;

	private Image triggerMouseUp;
	private Image triggerMouseDown;
	private Image triggerMouseLeft;
	private Image triggerMouseRight;
	private Image triggerMouseLB;
	private Image triggerMouseRB;
	private Image triggerScrollUp;
	private Image triggerScrollDown;
	private Image controlMouseUp;
	private Image controlMouseDown;
	private Image controlMouseLeft;
	private Image controlMouseRight;
	private Image controlMouseLB;
	private Image controlMouseRB;
	private Image controlScrollUp;
	private Image controlScrollDown;

	/// <summary>
	/// One bit per key, matching the bits RobotInput.GetInputStatus sets in keyboard_value, for
	/// example W is 1, SHIFT is 16 and B is 32768, so the RC record can be decoded back into names.
	/// </summary>
	private enum KeyBoardRC
	{
		W = 1 << 0,
		S = 1 << 1,
		A = 1 << 2,
		D = 1 << 3,
		SHIFT = 1 << 4,
		CTRL = 1 << 5,
		Q = 1 << 6,
		E = 1 << 7,
		R = 1 << 8,
		F = 1 << 9,
		G = 1 << 10,
		Z = 1 << 11,
		X = 1 << 12,
		C = 1 << 13,
		V = 1 << 14,
		B = 1 << 15
	}

	[HideInInspector]
	public KeyCodeEvent keyDownListener = null;
	[HideInInspector]
	public KeyCodeEvent keyUpListener = null;
	[HideInInspector]
	public KeyCodeEvent keyPressListener = null;

	/// <summary>
	/// Rebuilt from null on every pass, so when no key is held the text is set to null and the
	/// panel shows nothing.
	/// </summary>
	private string keysDown;
	private string keysDownRC;

	private void Start()
	{
		// Each Find needs a child with exactly this name and an Image component; if a child is
		// missing, Find returns null and the following GetComponent throws.
		triggerMouseUp    = TriggerMouse.transform.Find("Up").GetComponent<Image>();
		triggerMouseDown  = TriggerMouse.transform.Find("Down").GetComponent<Image>();
		triggerMouseLeft  = TriggerMouse.transform.Find("Left").GetComponent<Image>();
		triggerMouseRight = TriggerMouse.transform.Find("Right").GetComponent<Image>();
		triggerMouseLB    = TriggerMouse.transform.Find("LeftButton").GetComponent<Image>();
		triggerMouseRB    = TriggerMouse.transform.Find("RightButton").GetComponent<Image>();
		triggerScrollUp   = TriggerScrollwheel.transform.Find("Up").GetComponent<Image>();
		triggerScrollDown = TriggerScrollwheel.transform.Find("Down").GetComponent<Image>();

		controlMouseUp    = ControlMouse.transform.Find("Up").GetComponent<Image>();
		controlMouseDown  = ControlMouse.transform.Find("Down").GetComponent<Image>();
		controlMouseLeft  = ControlMouse.transform.Find("Left").GetComponent<Image>();
		controlMouseRight = ControlMouse.transform.Find("Right").GetComponent<Image>();
		controlMouseLB    = ControlMouse.transform.Find("LeftButton").GetComponent<Image>();
		controlMouseRB    = ControlMouse.transform.Find("RightButton").GetComponent<Image>();
		controlScrollUp   = ControlScrollwheel.transform.Find("Up").GetComponent<Image>();
		controlScrollDown = ControlScrollwheel.transform.Find("Down").GetComponent<Image>();

		// Paired with the RemoveEvent in OnDestroy, so the main loop stops calling the handler
		// once this component is gone.
		ThreadPool.MainLoop.AddEvent(EventDef.InputDeviceRecordRC, OnInputDeviceRecordRC);
	}

	private void Update()
	{
		{
			keysDown = null;
			// Input.anyKey lets the scan over every entry of keyCodes be skipped on idle frames;
			// it is also true for mouse buttons, in which case the scan runs but adds nothing.
			if (Input.anyKey)
			{
				foreach (KeyCode key in keyCodes)
				{
					if (Input.GetKey(key))
					{
						// Appending to null acts like appending to an empty string, and names
						// follow enum value order, so holding LeftShift and W gives "WLeftShift".
						keysDown += key.ToString();
					}
				}
			}

			triggerText.text = keysDown;
		}

		float x;
		float y;
		float z;

		x = Input.GetAxis("Mouse X");
		y = Input.GetAxis("Mouse Y");
		z = Input.GetAxis("Mouse ScrollWheel");

		// A dead zone of plus or minus 0.001 on the X and Y axes keeps the arrows off during tiny
		// jitter; the scroll axis has no dead zone and is compared with zero directly.
		if (-0.001f < x && x < 0.001f)
		{
			x = 0;
		}
		if (-0.001f < y && y < 0.001f)
		{
			y = 0;
		}

		// Positive X lights only Right, negative lights only Left, and zero turns both off, so at
		// most one arrow of the pair is ever active.
		if (x > 0)
		{
			triggerMouseLeft.gameObject.SetActive(false);
			triggerMouseRight.gameObject.SetActive(true);
		}
		else if (x < 0)
		{
			triggerMouseLeft.gameObject.SetActive(true);
			triggerMouseRight.gameObject.SetActive(false);
		}
		else
		{
			triggerMouseLeft.gameObject.SetActive(false);
			triggerMouseRight.gameObject.SetActive(false);
		}
		if (y > 0)
		{
			triggerMouseUp.gameObject.SetActive(true);
			triggerMouseDown.gameObject.SetActive(false);
		}
		else if (y < 0)
		{
			triggerMouseUp.gameObject.SetActive(false);
			triggerMouseDown.gameObject.SetActive(true);
		}
		else
		{
			triggerMouseUp.gameObject.SetActive(false);
			triggerMouseDown.gameObject.SetActive(false);
		}
		if (z > 0)
		{
			triggerScrollUp.gameObject.SetActive(true);
			triggerScrollDown.gameObject.SetActive(false);
		}
		else if (z < 0)
		{
			triggerScrollUp.gameObject.SetActive(false);
			triggerScrollDown.gameObject.SetActive(true);
		}
		else
		{
			triggerScrollUp.gameObject.SetActive(false);
			triggerScrollDown.gameObject.SetActive(false);
		}


		// The sprite is looked up again by name on every frame, whether or not the button state
		// has changed.
		if (Input.GetKey(KeyCode.Mouse0))
		{
			triggerMouseLB.sprite = SpriteManager.Get("leftbutton_active");
		}
		else
		{
			triggerMouseLB.sprite = SpriteManager.Get("leftbutton_inactive");
		}
		if (Input.GetKey(KeyCode.Mouse1))
		{
			triggerMouseRB.sprite = SpriteManager.Get("rightbutton_active");
		}
		else
		{
			triggerMouseRB.sprite = SpriteManager.Get("rightbutton_inactive");
		}
	}

	/// <summary>
	/// The mouse values in the record are already scaled integers, so only their sign is used here
	/// and no dead zone is needed.
	/// </summary>
	private void OnInputDeviceRecordRC(InputDeviceRecordRCEvent ev)
	{
		Input_Device_Status_RC param = ev.input;
		{
			keysDownRC = null;
			// Checks each flag of KeyBoardRC against the bitmask in ascending bit order;
			// keyboard_value 17 has bits 1 and 16 set and gives "WSHIFT".
			foreach(KeyBoardRC key in System.Enum.GetValues(typeof(KeyBoardRC)))
			{
				if((param.keyboard_value & (int)key) != 0)
				{
					keysDownRC += key.ToString();
				}
			}

			controlText.text = keysDownRC;
		}

		if (param.mouse_x > 0)
		{
			controlMouseLeft.gameObject.SetActive(false);
			controlMouseRight.gameObject.SetActive(true);
		}
		else if (param.mouse_x < 0)
		{
			controlMouseLeft.gameObject.SetActive(true);
			controlMouseRight.gameObject.SetActive(false);
		}
		else
		{
			controlMouseLeft.gameObject.SetActive(false);
			controlMouseRight.gameObject.SetActive(false);
		}
		if (param.mouse_y > 0)
		{
			controlMouseUp.gameObject.SetActive(true);
			controlMouseDown.gameObject.SetActive(false);
		}
		else if (param.mouse_y < 0)
		{
			controlMouseUp.gameObject.SetActive(false);
			controlMouseDown.gameObject.SetActive(true);
		}
		else
		{
			controlMouseUp.gameObject.SetActive(false);
			controlMouseDown.gameObject.SetActive(false);
		}
		if (param.mouse_z > 0)
		{
			controlScrollUp.gameObject.SetActive(true);
			controlScrollDown.gameObject.SetActive(false);
		}
		else if (param.mouse_z < 0)
		{
			controlScrollUp.gameObject.SetActive(false);
			controlScrollDown.gameObject.SetActive(true);
		}
		else
		{
			controlScrollUp.gameObject.SetActive(false);
			controlScrollDown.gameObject.SetActive(false);
		}


		// Only the exact value 1 counts as pressed, and any other value shows the inactive sprite.
		if (param.left_button_down == 1)
		{
			controlMouseLB.sprite = SpriteManager.Get("leftbutton_active");
		}
		else
		{
			controlMouseLB.sprite = SpriteManager.Get("leftbutton_inactive");
		}
		if (param.right_button_down == 1)
		{
			controlMouseRB.sprite = SpriteManager.Get("rightbutton_active");
		}
		else
		{
			controlMouseRB.sprite = SpriteManager.Get("rightbutton_inactive");
		}
	}

	private void OnDestroy()
	{
		// Clears both texts before unsubscribing, so nothing stale is left on the labels after
		// this component is destroyed.
		triggerText.text = null;
		controlText.text = null;

		ThreadPool.MainLoop.RemoveEvent(EventDef.InputDeviceRecordRC, OnInputDeviceRecordRC);
	}

}
