/*
 * Decides which of a fixed set of named polygonal closure areas contains a given latitude and
 * longitude, returning that area's name or a fixed "not in closure" text. The constructor computes
 * a bounding box for each polygon into shared static arrays, and PointInPolygon uses those boxes
 * as a quick filter before running an even-odd ray-crossing test on the polygon's edges. Names and
 * polygons are matched purely by array index, so both arrays must keep the same order and count.
 * List and ListVertices build numbered or comma-separated text from the same data.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace DrareVo
{
    public class JotGeofence
    {
        /// <summary>
        /// Index i names polygon i in vertices; PointInPolygon returns geofences[iPolygon], so
        /// inserting or reordering an entry here without the matching polygon mislabels every later
        /// area.
        /// </summary>
        private static string[] geofences = new string[] {
        "Howe Sound – Defence Islands Closure",
        "Howe Sound – Queen Charlotte Channel 1 Closure",
        "Howe Sound – Queen Charlotte Channel 2 Closure",
        "Howe Sound – Queen Charlotte Channel 3 Closure",
        "Howe Sound – Queen Charlotte Channel 4 Closure",
        "Foreslope Hills Closure",
        "Outer Gulf Islands 1 Closure",
        "Outer Gulf Islands 2 Closure",
        "Outer Gulf Islands 3 Closure",
        "Outer Gulf Islands 4 Closure",
        "Gabriola Island Closure",
        "Parksville Closure",
        "East of Hornby Island Closure",
        "Sechelt Closure",
        "Halibut Bank Closure"};

        /// <summary>
        /// Sizes the bounding-box arrays, which are indexed by polygon number, so it must be at
        /// least vertices.Length or LoadVerticesMinMax throws IndexOutOfRangeException.
        /// </summary>
        const int GEOFENCE_COUNT = 15;
        const string NOT_IN_CLOSURE = "NOT in Sponge Reef Fishing Closure";

        /// <summary>
        /// Static, so every instance shares these boxes; each constructor call recomputes the same
        /// values from the same vertex data.
        /// </summary>
        private static double[] maxLat = new double[GEOFENCE_COUNT];
        private static double[] maxLng = new double[GEOFENCE_COUNT];
        private static double[] minLat = new double[GEOFENCE_COUNT];
        private static double[] minLng = new double[GEOFENCE_COUNT];
        private struct Vertex
        {
            public double lng;
            public double lat;
            /// <summary>
            /// Takes latitude first and longitude second, the reverse of the field declaration
            /// order, matching how the polygon table below is written.
            /// </summary>
            public Vertex(double aLat, double aLng)
            {
                lat = aLat; 
                lng = aLng;
            }
        }

        /// <summary>
        /// Each inner array is one polygon whose closing edge is implied: the ray test pairs the
        /// last vertex with the first, so the first vertex is not repeated at the end.
        /// </summary>
        private Vertex[][] vertices = new Vertex[][] {

        new Vertex[] {new Vertex(49.5683666666667, -123.2845),
        new Vertex(49.5621666666667, -123.276033333333),
        new Vertex(49.5592166666667, -123.274366666667),
        new Vertex(49.5573, -123.279166666667),
        new Vertex(49.5617833333333, -123.286683333333),
        new Vertex(49.56655, -123.28985) },

        new Vertex[] {new Vertex(49.3581, -123.287566666667),
        new Vertex(49.3421333333333, -123.294833333333),
        new Vertex(49.3400166666667, -123.299266666667),
        new Vertex(49.3460833333333, -123.313233333333),
        new Vertex(49.3497, -123.309733333333),
        new Vertex(49.3516333333333, -123.300616666667),
        new Vertex(49.35835, -123.295616666667) },

        new Vertex[] {new Vertex(49.3381333333333, -123.294883333333),
        new Vertex(49.3370816666667, -123.291683333333),
        new Vertex(49.3332166666667, -123.289616666667),
        new Vertex(49.3300333333333, -123.290733333333),
        new Vertex(49.3286666666667, -123.297333333333),
        new Vertex(49.3322833333333, -123.301783333333) },

        new Vertex[] {new Vertex(49.3319666666667, -123.330783333333),
        new Vertex(49.3216, -123.33175),
        new Vertex(49.3217833333333, -123.339066666667),
        new Vertex(49.3273833333333, -123.34035),
        new Vertex(49.3303166666667, -123.33935),
        new Vertex(49.33245, -123.33495) },

        new Vertex[] {new Vertex(49.34395, -123.319366666667),
        new Vertex(49.34295, -123.312),
        new Vertex(49.3406833333333, -123.310616666667),
        new Vertex(49.3344666666667, -123.313633333333),
        new Vertex(49.3346, -123.318916666667),
        new Vertex(49.3286333333333, -123.3198),
        new Vertex(49.3287666666667, -123.325233333333),
        new Vertex(49.33765, -123.330466666667) },

        new Vertex[] {new Vertex(49.1605666666667, -123.384133333333),
        new Vertex(49.1564833333333, -123.377033333333),
        new Vertex(49.1531166666667, -123.37645),
        new Vertex(49.1535166666667, -123.392783333333),
        new Vertex(49.1607666666667, -123.392383333333) },

        new Vertex[] {new Vertex(48.9156, -123.326483333333),
        new Vertex(48.9047166666667, -123.308816666667),
        new Vertex(48.9019, -123.310316666667),
        new Vertex(48.9010833333333, -123.31285),
        new Vertex(48.9131166666667, -123.33215),
        new Vertex(48.9150333333333, -123.329883333333) },

        new Vertex[] {new Vertex(48.8764666666667, -123.25435),
        new Vertex(48.8753333333333, -123.242283333333),
        new Vertex(48.866183333333296, -123.229466666667),
        new Vertex(48.86325, -123.23245),
        new Vertex(48.8691666666667, -123.240733333333),
        new Vertex(48.8673, -123.244633333333),
        new Vertex(48.87465, -123.258683333333) },

        new Vertex[] {new Vertex(48.8600333333333, -123.22055),
        new Vertex(48.85515, -123.212516666667),
        new Vertex(48.84855, -123.215633333333),
        new Vertex(48.8474, -123.21765),
        new Vertex(48.8527166666667, -123.2277),
        new Vertex(48.85965, -123.222966666667) },

        new Vertex[] {new Vertex(48.8499833333333, -123.206516666667),
        new Vertex(48.8434666666667, -123.193383333333),
        new Vertex(48.83495, -123.1826),
        new Vertex(48.83265, -123.186366666667),
        new Vertex(48.8476166666667, -123.2109),
        new Vertex(48.8493166666667, -123.209433333333) },

        new Vertex[] {new Vertex(49.2278666666667, -123.79295),
        new Vertex(49.2205833333333, -123.790483333333),
        new Vertex(49.21975, -123.798033333333),
        new Vertex(49.2231833333333, -123.801983333333),
        new Vertex(49.22705, -123.802766666667) },

        new Vertex[] {new Vertex(49.3613333333333, -124.329366666667),
        new Vertex(49.3585666666667, -124.314883333333),
        new Vertex(49.3531833333333, -124.295383333333),
        new Vertex(49.3510666666667, -124.2954),
        new Vertex(49.3454166666667, -124.306333333333),
        new Vertex(49.3572, -124.330183333333) },

        new Vertex[] {new Vertex(49.5581666666667, -124.487166666667),
        new Vertex(49.5450166666667, -124.479333333333),
        new Vertex(49.5276166666667, -124.490566666667),
        new Vertex(49.5277166666667, -124.498266666667),
        new Vertex(49.5441833333333, -124.495866666667),
        new Vertex(49.5556666666667, -124.498916666667),
        new Vertex(49.5583, -124.496216666667) },

        new Vertex[] {new Vertex(49.4324666666667, -123.814816666667),
        new Vertex(49.43165, -123.787766666667),
        new Vertex(49.4228833333333, -123.7749),
        new Vertex(49.4122333333333, -123.784716666667),
        new Vertex(49.4151666666667, -123.799183333333),
        new Vertex(49.4042166666667, -123.804716666667),
        new Vertex(49.4140833333333, -123.8319) },

        new Vertex[] { new Vertex(49.3628, -123.691683333333),
        new Vertex(49.3529, -123.667416666667),
        new Vertex(49.34935, -123.668983333333),
        new Vertex(49.3467166666667, -123.664333333333),
        new Vertex(49.34275, -123.6697),
        new Vertex(49.3601666666667, -123.697383333333),
        new Vertex(49.3612166666667, -123.710716666667),
        new Vertex(49.3649166666667, -123.7318),
        new Vertex(49.3695666666667, -123.7458),
        new Vertex(49.3759166666667, -123.740933333333),
        new Vertex(49.3698, -123.702783333333) },

        };

        public JotGeofence()
        {
            // The boxes must be filled before PointInPolygon runs, because it skips any polygon
            // whose box does not contain the point.
            LoadVerticesMinMax();
        }

        /// <summary>
        /// Polygons are tried in array order and the first one containing the point wins, so an
        /// overlap would always report the earlier area.
        /// </summary>
        public string PointInPolygon(double aLat, double aLng)
        {
            string rVal = NOT_IN_CLOSURE;
            // Not reset per polygon; this holds because a polygon that ends with inside true
            // causes a break, and one with an even crossing count leaves it false.
            bool inside = false;
            for (int iPolygon = 0; iPolygon < vertices.Length; iPolygon++)
            {
                // Inclusive bounding-box check rejects most points cheaply before the per-edge
                // arithmetic.
                if ((aLat >= minLat[iPolygon] && aLat <= maxLat[iPolygon]) && (aLng >= minLng[iPolygon] && aLng <= maxLng[iPolygon]))
                {
                    // j trails i by one vertex, starting at the last, so each pass tests the edge
                    // from vertex j to vertex i, including the closing edge.
                    int j = vertices[iPolygon].Length - 1; 
                    for (int i = 0; i < vertices[iPolygon].Length; i++)
                    {
                        // An edge counts only when it straddles aLat, which also guarantees the
                        // two latitudes differ and the division is nonzero; for an edge from (0,0)
                        // to (2,4) and aLat 1, the crossing longitude is 4*1/2+0 = 2, so a point
                        // with aLng 1 lies west of it and toggles.
                        if (((vertices[iPolygon][i].lat > aLat) != (vertices[iPolygon][j].lat > aLat))
                            && (aLng < (vertices[iPolygon][j].lng - vertices[iPolygon][i].lng) * (aLat - vertices[iPolygon][i].lat) / (vertices[iPolygon][j].lat - vertices[iPolygon][i].lat) + vertices[iPolygon][i].lng))
                        {
                            // Each crossing of a ray running east from the point flips the state;
                            // an odd total means the point is inside.
                            inside = !inside;
                        }
                        j = i;
                    }
                    if (inside)
                    {
                        rVal =  geofences[iPolygon];
                        break;
                    }
                }
            }
            return rVal;
        }

        public string List()
        {
            // Starting empty makes the first Format produce a leading space, which Trim removes,
            // giving for example "(1) A (2) B"; an empty name list yields an empty string.
            string s = string.Empty;
            for (int iString = 0; iString < geofences.Length; iString++)
            {
                s = string.Format("{0} ({1}) {2}", s, iString+1, geofences[iString]);
            }
            return s.Trim();
        }

        /// <summary>
        /// Produces one line per vertex as "polygon,vertex,lat,lng", with both indexes zero-based,
        /// using the current culture's number formatting.
        /// </summary>
        public void ListVertices()
        {
            string s = string.Empty;
            for (int iPolygon = 0; iPolygon < vertices.Length; iPolygon++)
            {
                for (int iVertex = 0; iVertex < vertices[iPolygon].Length; iVertex++)
                {
                    s = string.Format("{0}{1},{2},{3},{4}\n", s, iPolygon, iVertex, vertices[iPolygon][iVertex].lat,vertices[iPolygon][iVertex].lng);
                }
            }
        }

        private void LoadVerticesMinMax()
        {
            // Seeding with extreme values means the first vertex always replaces them;
            // double.MinValue is the most negative double, so negative longitudes still update the
            // maximum.
            for (int iPolygon = 0; iPolygon < vertices.Length; iPolygon++)
            {
                maxLat[iPolygon] = double.MinValue;
                maxLng[iPolygon] = double.MinValue;
                minLat[iPolygon] = double.MaxValue;
                minLng[iPolygon] = double.MaxValue;
            }

            for (int iPolygon = 0; iPolygon < vertices.Length; iPolygon++)
            {
                for (int iVertex = 0; iVertex < vertices[iPolygon].Length; iVertex++)
                {
                    // A polygon with no vertices would keep min greater than max, so its box would
                    // reject every point.
                    if (maxLat[iPolygon] < vertices[iPolygon][iVertex].lat) maxLat[iPolygon] = vertices[iPolygon][iVertex].lat;
                    if (maxLng[iPolygon] < vertices[iPolygon][iVertex].lng) maxLng[iPolygon] = vertices[iPolygon][iVertex].lng;
                    if (minLat[iPolygon] > vertices[iPolygon][iVertex].lat) minLat[iPolygon] = vertices[iPolygon][iVertex].lat;
                    if (minLng[iPolygon] > vertices[iPolygon][iVertex].lng) minLng[iPolygon] = vertices[iPolygon][iVertex].lng;
                }
            }
        }
    }
}
