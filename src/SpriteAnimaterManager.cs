/*
 * Moves a material's texture offset one frame along a sprite sheet grid, wrapping row to row and
 * from the last row back to the first. A rotateWay of 1 steps forward and -1 steps back.
 */
using UnityEngine;

public class SpriteAnimaterManager  {
	
	public static void ChangeUv(float verticalFrameCount,float horizantalFrameCount, float rotateWay,Material material)
	{
		Vector2 offset = material.mainTextureOffset;
	    offset.x += (1/verticalFrameCount * rotateWay);
		
		// E.g. with 4 columns, x at 0.75 stepping forward reaches 1, so x becomes 0 and y moves
		// one row down.
		if (offset.x >= 1f)
        {
            offset.y -= (1f/horizantalFrameCount);
            offset.x =0.0F;
        }
        else if (offset.x < 0f)
        {
            offset.y += (1f/horizantalFrameCount);
            offset.x =1 - 1/verticalFrameCount;
        }
	    
	    if (offset.y < 0f)
        {
            offset.y = 1 - 1/horizantalFrameCount;
        }
        else if (offset.y > (1 - 1/horizantalFrameCount))
        {
			offset.y = 0;
        }
	  	  
		material.mainTextureOffset = offset;
	}
}
