/*
 * Drives a Facebook share popup. OpenDialog shows a given texture at a fixed width, restores the
 * last message and starts a login; the login callback then fetches the profile picture. Share
 * checks publishing permissions and then either logs in again with the flag set to true or uploads
 * the photo as PNG with the typed message. Each asynchronous step reports through ProgressCallback
 * and ends in a callback that hides the progress bar, sets the buttons and shows a localized error
 * or success label. Close aborts pending requests and fades the panel out.
 */
using UnityEngine;

public class ShareManager : MonoBehaviour {
  private UIPanel panel;
  public UITexture photo;
  public UITexture profilePictureTexture;
  public UILabel fullNameLabel;
  public UILabel messageLabel;
  private UIInput input;
  public UISprite progressBar;
  public UISprite progressBG;
  /// <summary>
  /// Display width in pixels for the photo; OpenDialog derives the height from the texture's aspect
  /// ratio.
  /// </summary>
  private int imageMaxWidth = 598;
  public GameObject buttonShareDisabled;
  public GameObject buttonLogoutDisabled;
  public GameObject buttonLogout;
  /// <summary>
  /// The photo's starting texture, captured in Start and reused as a blank placeholder for the
  /// profile picture.
  /// </summary>
  private Texture whiteTex;
  private Texture2D originalTextureObject;
  private UFacebook fb;
  private string defaultName;
  public UILabel errorLabel;
  public UILabel successLabel;
  /// <summary>
  /// PlayerPrefs key under which Share saves the message, so the next OpenDialog can restore it.
  /// </summary>
  private string msgKey = "shareFBMessage";
  private string defaultMessage;

  protected Menu textManager;

  void Start() {

    textManager = FindObjectOfType(typeof(Menu)) as Menu;

    fb = GetComponent<UFacebook>();
    panel = GetComponent<UIPanel>();
    input = messageLabel.GetComponent<UIInput>();
    string msg = string.Empty;
    GameStatic.MenuLocalization.TryGetValue("Label_message", out msg);
    defaultMessage = msg;
    GameStatic.MenuLocalization.TryGetValue("Label_error", out msg);
    errorLabel.text = msg;
    whiteTex = photo.mainTexture;
    defaultName = fullNameLabel.text;
    // Share and logout stay disabled until a login and profile picture download succeed.
    EnableRequests (false);
  }

  void LoginCallback(object error) {
    // The callback argument is a boxed UFacebook.Error, so the cast unboxes it.
    if ((UFacebook.Error)error == UFacebook.Error.NoErrors) {
      StatisticsManager.SaveAction("gallery", "fb_login", fb.GetFacebookMeId());
      fb.GetProfilePic(profilePictureTexture.width, profilePictureTexture.height, GetProfilePicCallback, ProgressCallback);
    } else {
      this.profilePictureTexture.mainTexture = whiteTex;
      DisplayError ((UFacebook.Error)error);
      WorkInProgress(false);
    }
  }
  void GetProfilePicCallback(object profilePic) {
    WorkInProgress(false);
    // The argument is either the downloaded Texture2D or a boxed error code.
    if (profilePic is Texture2D) {
      fullNameLabel.text = fb.GetFullName();
      if (profilePic != null) {
        EnableRequests (true);
        this.profilePictureTexture.mainTexture = (profilePic as Texture2D);
      } else {
        DisplayError(UFacebook.Error.Enum_profile_picture_download_failed);
      }
    } else {
      DisplayError ((UFacebook.Error)profilePic);
    }
  }

  public void OpenDialog(Texture2D tex) {

    originalTextureObject = tex;

    fullNameLabel.text = defaultName;
    string msg = PlayerPrefs.GetString(msgKey);
    input.value = string.IsNullOrEmpty(msg) ? defaultMessage : msg;

    photo.mainTexture = tex;
    // Keeps the aspect ratio at the fixed width, e.g. a 1024x768 texture gives 768/1024*598 =
    // 448.5, truncated to 448.
    int imageHeight = (int)(((float)tex.height / (float)tex.width) * imageMaxWidth);
    photo.SetDimensions(imageMaxWidth, imageHeight);
    this.profilePictureTexture.mainTexture = whiteTex;

    WorkInProgress(true);
    fb.Login(LoginCallback, ProgressCallback, false);
    TweenAlpha.Begin (photo.gameObject, 0.1f, 1f);
    TweenAlpha.Begin (profilePictureTexture.gameObject, 0.1f, 1f);
  }
  public void OnSelectedInput(){
    input.SendMessage ("ProcessEvent", Event.KeyboardEvent("rightArrow"));
	}
  public void Share() {
    HideError();
    HideSuccess();
    // The permission check runs asynchronously, so the UI is locked right after starting it and
    // the message is saved on every press.
    fb.HasPublishingPermissions (PermissionsFinishedCallback);
      
    WorkInProgress(true);
    EnableRequests(false);

    PlayerPrefs.SetString(msgKey, input.value);
  }


  public void PermissionsFinishedCallback(object error) {
    if ((UFacebook.Error)error != UFacebook.Error.NoErrors) {
      // After this second login, PermissionsRerequestCallback only unlocks the UI, so the user
      // must press Share again to upload.
      fb.Login(PermissionsRerequestCallback, ProgressCallback, true);
    } else {
      // Encodes the texture passed to OpenDialog at its own size, not the scaled display.
      byte[] bytes = originalTextureObject.EncodeToPNG();
      fb.UploadScreenshot(bytes, "ProfessorWhy-Chemistry.png", input.value, UploadCallback, ProgressCallback);


      StatisticsManager.SaveAction("gallery", "fb_send", input.value);
    }
  }
  
  public void PermissionsRerequestCallback(object error) {
    if ((UFacebook.Error)error != UFacebook.Error.NoErrors)
      DisplayError ((UFacebook.Error)error);
    
    // Runs whether or not the login failed, so the buttons come back either way.
    EnableRequests (true);
    WorkInProgress(false);
  }

  public void Close() {
    fb.Abort();
    WorkInProgress(false);
    EnableRequests (false);
    // Expects a ClosePopupUIPanel on the same GameObject as the panel.
    panel.gameObject.GetComponent<ClosePopupUIPanel> ().alphaToZero ();
    HideError();
    HideSuccess();
  }
  
  public void Logout() {
    StatisticsManager.SaveAction("gallery", "fb_logout", fb.GetFacebookMeId());
    fb.Logout();
    Close();
  }


  public void ProgressCallback(object progress) {
    // A progress report can arrive while the bar is hidden, so the first one shows it.
    if (!progressBar.gameObject.activeSelf)
      WorkInProgress(true);
    // The argument must be a boxed float used as the fill fraction, e.g. 0.5 fills half the bar.
    progressBar.fillAmount = (float)progress / 1.0f;
  }

  public void UploadCallback(object error) {
    WorkInProgress(false);
    EnableRequests (true);
    if ((UFacebook.Error)error != UFacebook.Error.NoErrors) {
      DisplayError ((UFacebook.Error)error);
    } else {
      DisplaySuccess(UFacebook.Success.Enum_uploaded_photo);
    }
  }

  public void WorkInProgress(bool working) {
    this.progressBar.gameObject.SetActive(working);
    this.progressBG.gameObject.SetActive (working);
    // Clears the fill so the next operation starts from an empty bar.
    if (!working)
      progressBar.fillAmount = 0.0f;
  }
  
  public void EnableRequests(bool enable) {
    buttonShareDisabled.SetActive(!enable);
    buttonLogout.SetActive(enable);
    buttonLogoutDisabled.SetActive(!enable);
  }

  public void DisplayError (UFacebook.Error error) {
    HideSuccess ();
    errorLabel.gameObject.SetActive(true);
    // The enum member's name, such as Enum_uploaded_photo, is the key into the Menu's localized
    // texts.
    errorLabel.text = textManager.texts[error.ToString()];
  }

  public void DisplaySuccess (UFacebook.Success success) {
    HideError ();
    successLabel.gameObject.SetActive(true);
    successLabel.text = textManager.texts[success.ToString()];
  }

  public void HideError() {
    errorLabel.gameObject.SetActive(false);
    errorLabel.text = string.Empty;
  }

  public void HideSuccess() {
    successLabel.gameObject.SetActive(false);
    successLabel.text = string.Empty;
  }
  public void SendMail(){
    StatisticsManager.SaveAction("gallery", "mail_send", input.value);
  }
}
