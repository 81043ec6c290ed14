/*
 * Holds serializable layout data for one terrain edge direction: the cap and body texture rects
 * plus z, y and cap offsets. By default it applies to Top and has a single 50x50 body rect.
 */
using System;
using UnityEngine;

[Serializable]
public class Ferr2DT_SegmentDescription{
	public Ferr2DT_TerrainDirection		applyTo;
	
	public float								zOffset;
	public float								yOffset;
	
		public Rect								leftCap;
		public Rect								innerLeftCap;
		public Rect								rightCap;
		public Rect								innerRightCap;
		public Rect[]							body;
		
	public float								capOffset;
	
	public Ferr2DT_SegmentDescription(){
		body = new Rect[]{	new Rect(0,0,50,50)	};
		
		applyTo = Ferr2DT_TerrainDirection.Top;
	}
}
