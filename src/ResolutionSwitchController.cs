/*
 * In Awake, picks an asset set from Screen.height against two cutoffs. It loads one atlas and
 * three fonts of that set from Resources by name. Each loaded asset is then assigned as the
 * replacement of its matching reference atlas or font, so widgets using the reference draw with
 * the chosen set. The screen size labels are optional and only filled when assigned.
 */
using UnityEngine;

//Check resolution and swap it accordingly
public class ResolutionSwitchController : MonoBehaviour {
	
	/// <summary>
	/// When set, running in the editor skips all loading, and the reference assets keep whatever
	/// replacement they already have.
	/// </summary>
	public bool disableInEditor;
	
	public UIAtlas ReferenceAtlas;
	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;
	
	public UIFont ReferenceFont;
	public string SDFontName;
	public string HDFontName;
	public string SHDFontName;
	
	public UIAtlas ReplacementAtlas;	
	public UIFont ReplacementFont;
	public UIFont ReplacementBoldFont;
	public UIFont ReplacementArialFont;
	
	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;
	public UIFont ReferenceBoldFont;
	public string SDBoldFontName;
	public string HDBoldFontName;
	public string SHDBoldFontName;
	public UIFont ReferenceArialFont;
	public string SDArialFontName;
	public string HDArialFontName;
	public string SHDArialFontName;
	
	/// <summary>
	/// Both cutoffs compare against screen height only, not width.
	/// </summary>
	public int HDResolutionCutOff = 960;
	public int SHDResolutionCutOff = 1800;
	
	void Awake(){
		if(disableInEditor && Application.isEditor) return;
		int screenHeight = Screen.height;
		int screenWidth = Screen.width;
		
		//If the resolution is set, load the appropriate dynamic resource atlas 
		//and font and attaches it to the static atlas
		if(screenHeightLabel){
			screenHeightLabel.text = screenHeight.ToString();
		}
		if(screenWidthLabel){
			screenWidthLabel.text = screenWidth.ToString();
		}
		
		// Checks run from the highest cutoff down. A height of 1800 or more picks SHD even though
		// it also passes the HD cutoff; 1080 picks HD, and 800 picks SD.
		if(screenHeight >= SHDResolutionCutOff){
			// These names are paths under a Resources folder. Each must load an asset of the
			// requested type for the assignments at the end to succeed.
			ReplacementAtlas = Resources.Load(SHDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load(SHDFontName, typeof(UIFont)) as UIFont;
			ReplacementBoldFont = Resources.Load(SHDBoldFontName, typeof(UIFont)) as UIFont;
			ReplacementArialFont = Resources.Load(SHDArialFontName, typeof(UIFont)) as UIFont;
			
		}else if(screenHeight >= HDResolutionCutOff){
			ReplacementAtlas = Resources.Load(HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load(HDFontName, typeof(UIFont)) as UIFont;
			ReplacementBoldFont = Resources.Load(HDBoldFontName, typeof(UIFont)) as UIFont;
			ReplacementArialFont = Resources.Load(HDArialFontName, typeof(UIFont)) as UIFont;
		}else{
			ReplacementAtlas = Resources.Load(SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			ReplacementFont = Resources.Load(SDFontName, typeof(UIFont)) as UIFont;
			ReplacementBoldFont = Resources.Load(SDBoldFontName, typeof(UIFont)) as UIFont;
			ReplacementArialFont = Resources.Load(SDArialFontName, typeof(UIFont)) as UIFont;
			
		}
		
		// All four reference assets must be assigned in the inspector, since each one is written
		// here without a check.
		ReferenceAtlas.replacement = ReplacementAtlas.GetComponent<UIAtlas>();
		ReferenceFont.replacement = ReplacementFont.GetComponent<UIFont>();
		ReferenceBoldFont.replacement = ReplacementBoldFont.GetComponent<UIFont>();
		ReferenceArialFont.replacement = ReplacementArialFont.GetComponent<UIFont>();
	}
}
