/*
 * Holds the player's settings as small integer codes plus a screen size, and turns each code into
 * display text. MainManager creates one with the defaults below, fills it from PlayerPrefs through
 * the _Set methods, and reads it back through the int properties when saving. The text getters
 * look up strings in TextsManager, so its instance and text list must be loaded before they are
 * read.
 */
using UnityEngine;

[System.Serializable]
public class GameOptionsData {

	/// <summary>
	/// Reads through to LanguageManager.activeLanguageID instead of keeping a value of its own, so
	/// it is not part of the serialized data.
	/// </summary>
	private int language { get { return LanguageManager.activeLanguageID; } set { } }
	[SerializeField]private _AspectRatio aspectRatio;
	[SerializeField]private int useCameraFx;
	[SerializeField]private int graphicsQuality;
	[SerializeField]private int playMusic;
	[SerializeField]private int fullScreen;
	
	/// <summary>
	/// Not public and has no SerializeField, so Unity does not serialize it; only _resolutionWidth
	/// and _resolutionHeight below carry the size in saved data.
	/// </summary>
	Resolution currentResolution;
	
	public int _resolutionWidth;
	public int _resolutionHeight;
	
	/// <summary>
	/// Defaults for a first run: camera effects off, quality 2, music on, full screen on, 1366x768
	/// and a 16:10 aspect ratio.
	/// </summary>
	public GameOptionsData (){
		language = 0;
		aspectRatio = _AspectRatio.aspect16_10;
		useCameraFx = 0;
		graphicsQuality = 2;
		playMusic = 1;
		fullScreen = 1;
        _resolutionWidth = 1366;
        _resolutionHeight = 768;
    }
	
	public string _GetLanguageText{
		get{
			string langueResult = "";
			// Any code other than 0 or 1 gives an empty string.
			switch (language){
			case 0:	
				langueResult = "English";				
				break;
			case 1:
				langueResult = "Deutch";
				break;
			}
			return langueResult;
		}
	}
	
	public string _GetQualityLevelText{
		get{
			string qualityResult = "";
			// Codes 0 to 3 map to the consecutive entries 60 to 63 of the texts list; any other
			// code gives an empty string.
			switch (graphicsQuality){
			case 0:	
				qualityResult = TextsManager.Instance._textsList[60];				
				break;
			case 1:
				qualityResult = TextsManager.Instance._textsList[61];
				break;
			case 2:
				qualityResult = TextsManager.Instance._textsList[62];
				break;
			case 3:
				qualityResult = TextsManager.Instance._textsList[63];
				break;
			}
			return qualityResult;
		}
	}
	
	public string _GetCameraFXText{
		get{
			string resultString = "";
			// The same on/off mapping is used for music and full screen: 0 reads entry 8, 1 reads
			// entry 7, and anything else gives an empty string.
			switch (useCameraFx){
			case 0:	
				resultString = TextsManager.Instance._textsList[8];				
				break;
			case 1:
				resultString = TextsManager.Instance._textsList[7];
				break;
			}
			return resultString;
		}
	}
	
	public string _GetMusicPlaying{
		get{
			string resultString = "";
			switch (playMusic){
			case 0:	
				resultString = TextsManager.Instance._textsList[8];				
				break;
			case 1:
				resultString = TextsManager.Instance._textsList[7];
				break;
			}
			return resultString;
		}
	}
	
	public string _GetFullScreen{
		get{
			string result = "";
			switch (fullScreen){
			case 0:	
				result = TextsManager.Instance._textsList[8];				
				break;
			case 1:
				result = TextsManager.Instance._textsList[7];
				break;
			}
			return result;
		}
	}
	
	public string _GetAspectRatioText{
		get{
			string retorno = "";
			switch (aspectRatio){
			case _AspectRatio.aspect5_4:		
				retorno = "5:4";
				break;
				
			case _AspectRatio.aspect4_3:
				retorno = "4:3";
				break;
				
			case _AspectRatio.aspect3_2:
				retorno = "3:2";
				break;
				
			case _AspectRatio.aspect16_10:
				retorno = "16:10";
				break;
				
			case _AspectRatio.aspect16_9:
				retorno = "16:9";
				break;
			}
			return retorno;
		}
	}
	
	public _AspectRatio _GetAspectRatio{
		get{
			return aspectRatio;
		}
	}
	
	public string _GetResolutionText{
		get{
			// Width and height are joined with an x, for example "1366x768".
			return 
				  currentResolution.width +"x"
				+ currentResolution.height;
		}
	}
	
	/// <summary>
	/// Resolution is a struct, so callers get a copy, and changing that copy does not change the
	/// stored value.
	/// </summary>
	public Resolution _GetResolution{
		get{
			return currentResolution;
		}
	}
	
	/// <summary>
	/// Keeps the struct and the two public fields in step, so what is saved through
	/// _resolutionWidth and _resolutionHeight matches what is shown.
	/// </summary>
	public void _SetResolution(Resolution res){
		currentResolution = res;
		_resolutionWidth = res.width;
		_resolutionHeight = res.height;
	}
	
	public void _SetResolution(int w,int h){
		// Edits the fields of the stored struct in place; its other members keep their previous
		// values.
		currentResolution.width = w;
		currentResolution.height = h;
		_resolutionWidth = w;
		_resolutionHeight = h;
	}
	
	public void _SetLanguage(int newLanguage){
		language = newLanguage;
	}
	
	public void _SetCameraFX(int useCamFx){
		useCameraFx = useCamFx;
	}
	
	public void _SetGraphicsQuality(int graphics){
		graphicsQuality = graphics;
	}	
	
	public void _SetPlayMusic(int value){
		playMusic = value;
	}
	
	public void _SetFullScreen(int value){
		fullScreen = value;
	}
	
	public int _language{
		get{
			return language;
		}
	}
	
	public int _currentResolutionWidth{
		get{
			return currentResolution.width;			
		}		
	}
	
	public int _currentResolutionHeight{
		get{
			return currentResolution.height;			
		}		
	}
	
	public int _useCameraFx{
		get{
			return useCameraFx;			
		}		
	}
	
	public int _graphicsQuality{
		get{
			return graphicsQuality;			
		}		
	}
	
	public int _playMusic{
		get{
			return playMusic;			
		}		
	}
	
	public int _fullScreen{
		get{
			return fullScreen;			
		}		
	}
	
}
