// Stand-in for the engine's terrain: a heightmap that is kept and logged when written.
using System.Globalization;

namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class TerrainData : Object
    {
        private float[,] heights = new float[33, 33];

        // The heightmap is square: resolution x resolution samples.
        public int heightmapResolution
        {
            get { return heights.GetLength(0); }
            set { heights = new float[value, value]; }
        }

        public int heightmapWidth
        {
            get { return heights.GetLength(1); }
        }

        public int heightmapHeight
        {
            get { return heights.GetLength(0); }
        }

        // Samples are indexed [y, x], as in the engine.
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] result = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    result[y, x] = heights[yBase + y, xBase + x];
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            float min = float.MaxValue;
            float max = float.MinValue;
            for (int y = 0; y < values.GetLength(0); y++)
            {
                for (int x = 0; x < values.GetLength(1); x++)
                {
                    heights[yBase + y, xBase + x] = values[y, x];
                    min = System.Math.Min(min, values[y, x]);
                    max = System.Math.Max(max, values[y, x]);
                }
            }
            // Unlike the engine, this stub also logs every write, giving the block's width, its
            // height and its lowest and highest sample to three decimals.
            EngineHost.Log(string.Format(CultureInfo.InvariantCulture, "terrain: heights {0}x{1} min {2:0.000} max {3:0.000}",
                values.GetLength(1), values.GetLength(0), min, max));
        }
    }
}
