/*
 * Shows the PNG screenshots from CaptureAndSave's saving folder one at a time in a UITexture. It
 * offers arrow-key and button navigation, a position counter, and buttons to share the current
 * image or open the folder. Start copies the inspector references into static fields, where the
 * static LoadImages and the nested image class reach them, so Start must run before
 * prepareGallery. The Steam build opens the Steam overlay instead of loading files. The current
 * index i and the image list are static, so every instance shares them.
 */
using UnityEngine;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Process = System.Diagnostics.Process;

public class PhotoGalleryManager : MonoBehaviour {
	
	public UISprite _nextLeftDisabled;
    public UISprite _nextRightDisabled;
    public UISprite _nextLeft;
    public UISprite _nextRight;
    public GameObject _imageHolder;
	public UILabel _labelCounterNumber;
	public UILabel _labelNoImages;
	public GameObject _FacebookButtonOff;
	public GameObject _OpenButtonOff;
	public UIPanel SharePanel;
	
	private static UISprite nextLeftDisabled;
    private static UISprite nextRightDisabled;
    private static UISprite nextLeft;
    private static UISprite nextRight;
	private UILabel labelCounterNumber;
    private static GameObject imageHolder;
    private static UITexture uitexture;
    private static string directory;
	private static Texture2D textureObject;
	private Texture2D whitetex;
	private static GameObject FacebookButtonOff;
	private static UILabel labelNoImages;
	private static GameObject OpenButtonOff;
	
	private static int i = 0;
	private static int imageMaxHeight = 576;
	private static image[] images = new image[0];
	
	void Start (){
		
		FacebookButtonOff = _FacebookButtonOff;
		OpenButtonOff = _OpenButtonOff;
		
		nextLeftDisabled = _nextLeftDisabled;
        nextRightDisabled = _nextRightDisabled;
        nextLeft = _nextLeft;
        nextRight = _nextRight;
		labelCounterNumber = _labelCounterNumber;
		labelNoImages = _labelNoImages;
		imageHolder = _imageHolder;
		uitexture = imageHolder.GetComponent<UITexture>();
		// The UITexture's starting texture is kept so that closeGallery can put it back.
		whitetex = uitexture.mainTexture as Texture2D;
		
		CaptureAndSave cs = (CaptureAndSave) FindObjectOfType(typeof(CaptureAndSave));
		directory = cs.GetSavingPath( );
	}
	
	
	void Update (){
		if(uitexture != null)
		{
			// Arrow keys work only while an image is visible and the share panel is hidden.
			if(uitexture.alpha > 0 && SharePanel.alpha == 0)
			{
				if(Input.GetKeyDown(KeyCode.LeftArrow))
				{
					prevImage();
				}
				else if(Input.GetKeyDown(KeyCode.RightArrow))
				{
					nextImage();
				}
			}
		}
	}
	
	
    
	public void prepareGallery() {
		// If Steam is not initialized, only the failure is recorded and no gallery opens.
		if (GameStatic.versionSteam) {
			if (SteamManager.Initialized) {
				Steamworks.SteamFriends.ActivateGameOverlay( "" );
				StatisticsManager.SaveAction("steam","overlay","success");
			}
			else {
				StatisticsManager.SaveAction("steam","overlay","failure");
			}
		}
		else {
			LoadImages();
			if(images.Length > 0) {
				// LoadImages starts on the newest-indexed file, so i is 0 when there is exactly one
				// image, which still hides the "no images" label.
				if(i >= 0) {
					labelNoImages.alpha = 0;
				}
				else {
					labelNoImages.alpha = 1;
				}
				
				TweenAlpha.Begin(OpenButtonOff,0.1f,0);
				TweenAlpha.Begin(FacebookButtonOff,0.1f,0);
				
				// The counter is one-based; for example, i = 2 with 3 images shows "3/3".
				labelCounterNumber.text = (i + 1) + "/" + images.Length;
			} else {
				TweenAlpha.Begin(OpenButtonOff,0.1f,1);
				TweenAlpha.Begin(FacebookButtonOff,0.1f,1);
				
				labelCounterNumber.text = "0/0";
			}
			StatisticsManager.SaveAction("gallery","start",images.Length.ToString());
		}
	}
	
	public void closeGallery() {
		uitexture.alpha = 0;
		
		gameObject.GetComponent<ClosePopupUIPanel>().alphaToZero();
		
		// clear image data
		uitexture.mainTexture = whitetex;
		DestroyImmediate(textureObject);
	}
	
    public void nextImage() {
        // Wraps around from the last index to 0; for example, with 3 images index 2 becomes 0 and
        // the counter reads "1/3".
        if (i < images.Length - 1) {
            i++;
        }
		else {
            i = 0;
        }
        images[i].loadToUITexture();
        labelCounterNumber.text = (i + 1) + "/" + images.Length;
    }
	
    public void prevImage() {
        // Wraps around from 0 to the last index.
        if (i > 0) {
            i--;
        }
		else {
            i = images.Length - 1;
        }
        images[i].loadToUITexture();
        labelCounterNumber.text = (i + 1) + "/" + images.Length;
    }
	
	private static void LoadImages() {
        if(Directory.Exists(directory)) {
            
			// Lists only .png files in the folder itself, not in subfolders; the gallery starts at
			// the last path returned and fades the image holder in.
			string[] imagePaths = Directory.GetFiles(directory, "*.png");
			if (imagePaths.Length > 0) {
				images = new image[imagePaths.Length];
				i = imagePaths.Length - 1;
				
				for (int j = 0; j < imagePaths.Length; j++) {
					images[j] = new image(imagePaths[j]);
				}
				images[i].loadToUITexture();
                TweenAlpha.Begin(imageHolder.gameObject, 0.1f, 1);
			} else {
				images = new image[0];
			}
            // The disabled-arrow sprites fade in when there are zero or one images and fade out
            // when there are more; a missing folder leaves them untouched.
            if (imagePaths.Length > 1) {
                TweenAlpha.Begin(nextRightDisabled.gameObject, 0.1f, 0);
                TweenAlpha.Begin(nextLeftDisabled.gameObject, 0.1f, 0);
            } else {
                TweenAlpha.Begin(nextRightDisabled.gameObject, 0.1f, 1);
                TweenAlpha.Begin(nextLeftDisabled.gameObject, 0.1f, 1);
            }
        } else
		{
			images = new image[0];
		}
	}
	
	public void OpenFacebookShareDialog() {
		StatisticsManager.SaveAction("gallery","fb_button",string.Empty);
		SharePanel.GetComponent<ShareManager>().OpenDialog(textureObject);
	}
	
	public void OpenDirectory() {
		StatisticsManager.SaveAction("gallery","folder",string.Empty);
		OpenInWinFileBrowser(directory);
	}

    /// <summary>
    /// Turns backslashes into slashes and wraps the path in quotes. A folder is opened with open, a
    /// file is revealed with open -R, and a Win32Exception from Process.Start is caught and
    /// dropped.
    /// </summary>
    public static void OpenInMacFileBrowser(string path) {
        bool openInsideFolder = false;
		string newPath = path.Replace(@"\", "/");
        if (Directory.Exists(newPath)) {
            openInsideFolder = true;
        }
 
		if (!newPath.StartsWith("\"")) {
			newPath = "\"" + newPath;
		}
		
		if (!newPath.EndsWith("\"")) {
			newPath = newPath + "\"";
		}
		
		string argument = (openInsideFolder ? "" : "-R ") + newPath;
        
		try {
			Process.Start("open", argument);
        }
		catch (System.ComponentModel.Win32Exception win32Exception) {
			win32Exception.HelpLink = ""; // do anything or nothing
		}
    }
	
	// fot Windows
	public static void OpenInWinFileBrowser(string path) {
		bool openInsideFolder = false;
		// explorer with /root, opens a folder as the root; with /select, it opens the parent
		// folder and selects the file. A Win32Exception from Process.Start is caught and dropped.
		string newPath = path.Replace(@"/", @"\");
		if (Directory.Exists(newPath)) {
			openInsideFolder = true;
		}
		
		try {
			Process.Start("explorer.exe", (openInsideFolder ? "/root," : "/select,") + newPath);
		}
		catch (System.ComponentModel.Win32Exception win32Exception) {
			win32Exception.HelpLink = ""; // do anything or nothing
		}
	}

    private class image {
        private string path;

        public image(string p) {
            path = p;
        }

        public void loadToUITexture() {
            // A new texture is made for every load and the previous one is destroyed; only the
            // latest is kept in textureObject for sharing.
            DestroyImmediate(textureObject);
            // LoadImage replaces the 1024×576 starting size with the PNG's own size.
            textureObject = new Texture2D(1024, imageMaxHeight);
			if(!File.Exists(path)) {
                // A missing file reloads the whole list, which then loads the new last image
                // instead.
                LoadImages();
                Debug.LogError("Image " + i + " not found!\nReloading gallery images.");
            } else {
                textureObject.LoadImage(File.ReadAllBytes(path));
                // Scales the width to keep the aspect ratio at 576 pixels tall; for example,
                // 1920×1080 gives 1920 / 1080 × 576 = 1024.
                int imageWidth = (int)((float)textureObject.width / (float)textureObject.height * imageMaxHeight);
                uitexture.mainTexture = textureObject;
                uitexture.SetDimensions(imageWidth, imageMaxHeight);
            }
        }
    }
}
