/*
 * Holds Inspector-assigned references for the account and child-profile pages and forwards toggle
 * events. OnToggleAccount asks the open UIUserCenter to recompute the account layout and does
 * nothing while that UI is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace RENNOTIA
{
	public class UIUserCenterComponentAccount : MonoBehaviour
	{
		public InputField TextPhoneNumber;
		public Text TextAccountTitle;
		public Text TextSocialTitle;
		public Text TextCode;
		public Text TextCodeCD;
		public InputField TextPhonePassword;
		public Text TextFB;
		public Text TextWeChat;
		public Dropdown DropdownArea;
		public Button ButtonCode;
		public Button ButtonBindPhone;
		public Button ButtonBindFB;
		public Button ButtonBindWeChat;
		public Button ButtonChangePassword;
		public Button ButtonLogout;
		public InputField TextOldPassword;
		public InputField TextNewPassword;
		public InputField TextConfirmPassword;
		public GameObject UICode;
		public GameObject UIPhonePassword;
		public GameObject UIBind;
		public PageRearrange RearrangeAccount;
		public PannelResize PannelAccount;
		public PageToggle TogglePhone;
		public PageToggle ToggleSocial;
		public PageToggle TogglePassword;

		public GameObject UIOpenFace;
		public GameObject UISelectFace;
		public GameObject UIDatePicker;
		public Image ImageKidBG;
		public Image ImageSelectFace;
		public Image ImageNameFrame;
		public Image ImageBirthdayFrame;
		public Image ImageBirthdayDropdown;
		public Image[] ImageSex;
		public Image[] ImageSexCheckMark;
		public InputField TextKidName;
		public InputField TextKidBirthday;
		public WheelDatePicker DatePicker;
		public Button ButtonSelectFace;
		public Button ButtonSelectBirthday;
		public Button ButtonDatePicker;
		public Button ButtonSave;
		public Button[] ButtonFaces;
		public Button[] ButtonKids;
		public Image[] ImageKids;
		public Text[] TextKids;
		public Toggle[] ToggleSex;

		public void OnToggleAccount()
		{
			// The Visible check comes first so Get is reached only while the user center is shown;
			// toggling while it is hidden has no effect.
			if (SGUIBase<UIUserCenter>.Visible)
			{
				SGUIBase<UIUserCenter>.Get.ResizeAccountUI();
			}
		}
		public void OnToggleKid()
		{

		}
	}
}
