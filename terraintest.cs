using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Terrain))]
public class terraintest : MonoBehaviour {

[SerializeField] public Terrain terrain;

public float[,] heights = null;

// Use this for initialization
public void Start () {
	// creates the terrain
	terrain	= this.GetComponent<Terrain>();
	
	int largura = terrain.terrainData.heightmapWidth;
	int altura = terrain.terrainData.heightmapHeight;

	// Heights are edited in this copy and written back in one SetHeights call at the end.
	heights = terrain.terrainData.GetHeights(0,0,largura,altura);
	
	// sets the corner heights
	heights[0,0]			= UnityEngine.Random.Range(0.0f,1.0f);
	heights[0,altura-1] 	= UnityEngine.Random.Range(0.0f,1.0f);
	heights[largura-1,0] 	= UnityEngine.Random.Range(0.0f,1.0f);
	heights[largura-1,altura-1] = UnityEngine.Random.Range(0.0f,1.0f);
	
	calculatePoint( 0, 0, largura-1, altura-1, 0);
		
	terrain.terrainData.SetHeights(0,0, heights);
}

public float getMediaX(int x1, int x2, int y) {
	return getMedia (x1,x2,y,heights[x1,y], heights[x2,y]);
}

public float getMediaY(int y1, int y2, int x) {
	return getMedia (y1,y2,x,heights[x,y1], heights[x,y2]);
}

//obtains the middle value plus a random offset
public float getMedia(int x1, int x2, int y, float v1, float v2) {
	float media = (v1 + v2)/2;
	// The offset grows with the span: a span of 512 allows up to ±5.12, so coarse levels shape the
	// terrain and fine levels add detail.
	media += UnityEngine.Random.Range(-1.0f, 1.0f) *Mathf.Abs(x2-x1)/100f; /////////// arbitrary number
	return media;
}


// Fractal calculator
public void calculatePoint(int x1, int y1, int x2, int y2, int seguir) {
	
	//middle x
	int xm = (x1+x2)/2;
	
	//middle y
	int ym = (y1+y2)/2;
	
	
	heights[x1,ym] = getMediaY(y1, y2, x1);
	
	//x2, middle y
	heights[x2,ym] = getMediaY(y1, y2, x2);
	
	//middle x, y1
	heights[xm, y1] = getMediaX(x1, x2, y1);

	//middle x, y2
	heights[xm, y2] = getMediaX(x1, x2, y2);
	
	// midle x, middle y
	heights[xm, ym] = (heights[x1,ym] +
			          heights[x2, ym] +
			          heights[xm, y1] +
			          heights[xm, y2])/4 + UnityEngine.Random.Range(-1.0f, 1.0f) * Mathf.Abs(x2-x1) /10000f; ///// arbitrary number
	
	// Stops once a side is too short to halve, e.g. x1=4 and x2=5 give xm=4.
	if(x1 - xm == 0 || y1 - ym == 0 || x2 - xm == 0 || y2 - ym == 0)
		return;
	
	// Quadrants share edges, so a later call rewrites shared edge points with a new offset.
	calculatePoint(x1,  y1, xm, ym, seguir+1);
	calculatePoint(xm,  y1, x2, ym, seguir+1);
	calculatePoint(x1, ym, xm, y2, seguir+1);
	calculatePoint(xm, ym, x2, y2, seguir+1);
}

// Update is called once per frame
public void Update () {

}

}
