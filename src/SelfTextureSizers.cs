/*
 * Sizes its own GUITexture from sizeS, given in pixels of a 1280x800 layout and scaled to the
 * screen; e.g. sizeS 640x400 fills half of each dimension.
 */
using UnityEngine;

public class SelfTextureSizers : MonoBehaviour {
		GUITexture ThisTexture;
		public Vector2 sizeS;
		float buildTexPageWidth=1280;//Here is Main
		float buildTexPageHeight=800;//Texture Builder Texture Height
		void Start(){
				ThisTexture=GetComponent<GUITexture>();
				GuiTextureSizer(ThisTexture,sizeS.x,sizeS.y);
		}
		void Update () {
		}
		void GuiTextureSizer(GUITexture guiTexture,float textureWidth,float textureHeight){
				guiTexture.pixelInset=new Rect(0,0,Screen.width*(textureWidth/buildTexPageWidth),Screen.height*(textureHeight/buildTexPageHeight));
		}
}
