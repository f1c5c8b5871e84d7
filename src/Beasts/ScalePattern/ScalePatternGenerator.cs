/*
 * Turns a soft outline polygon into a set of scale pieces and previews them in the editor.
 * ShowPreview runs GenerateShapes, which picks one enabled ScalePattern and asks it for raw
 * outlines in this object's local space. Those outlines are clipped to the hard outline, small or
 * failed ones are dropped, and each survivor is wrapped in a ScaleShape with a shrunk inner and a
 * grown outer outline. Each shape then becomes a child GameObject under a fresh generatedPreview,
 * holding two meshes and a PolygonCollider2D. The chosen pattern is kept in lastPattern so
 * OnDrawGizmos can draw its debug points.
 */
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.ScalePattern
{
    /// <summary>
    /// One generated scale piece; GenerateShapes fills both outlines from baseOutline and only
    /// keeps shapes where both expansions succeed.
    /// </summary>
    public class ScaleShape
    {
        /// <summary>
        /// Outline that scale shape originated from
        /// </summary>
        public List<Vector2> baseOutline { get; private set; }
        /// <summary>
        /// Inner outline of the shape, indicates where hard scales are already
        /// </summary>
        public List<Vector2> innerOutline = new List<Vector2>();
        /// <summary>
        /// Outer outline of the shape, indicates the maximum allowed placement
        /// </summary>
        public List<Vector2> outerOutline = new List<Vector2>();
        /// <summary>
        /// Whether this shape creates a scale or gap, used to determine where rigidbodies are created
        /// </summary>
        public ScaleType type = ScaleType.Scale;

        /// <summary>
        /// Stores the list reference itself, so the caller's list and baseOutline are the same
        /// object.
        /// </summary>
        public ScaleShape(List<Vector2> outline)
        {
            this.baseOutline = outline;
        }
    }

    public class ScalePatternGenerator : MonoBehaviour
    {
        [Header("General")]
        public Vector2 origin = Vector2.zero;
        /// <summary>
        /// Offset distances passed to ExpandShape for the inner and outer outlines; with
        /// Clipper-style offsetting the default -2 shrinks the shape and +2 grows it.
        /// </summary>
        public float innerExpand = -2;
        public float outerExpand = 2;
        /// <summary>
        /// Outlines whose area is below this, in squared outline units, are skipped before any
        /// expansion.
        /// </summary>
        public float minArea = 1500;
        /// <summary>
        /// Passed to ExpandShape as the arc tolerance for the rounded joins.
        /// </summary>
        public float arcTolerance = 30;

        [Header("Pattern: Single")] 
        public bool enableSingle = true;
        
        [Header("Pattern: Grid")]
        public bool enableGrid;
        [ShowIfBool(nameof(enableGrid))]
        public float gridCellWidth = 100;
        [ShowIfBool(nameof(enableGrid))]
        public float gridCellHeight = 100;
        [ShowIfBool(nameof(enableGrid))]
        public bool gridAlignToCorner;

        [Header("Pattern: Hex")]
        public bool enableHex;
        [ShowIfBool(nameof(enableHex))]
        public float hexRadius = 50;

        [Header("Pattern: Circles")]
        public bool enableCircles;
        [ShowIfBool(nameof(enableCircles))]
        public float circleRadius = 50;
        [ShowIfBool(nameof(enableCircles))]
        public float circleResolution = 30f;


        [Header("Pattern: Penrose P3")] 
        public bool enablePenroseP3;
        [ShowIfBool(nameof(enablePenroseP3))]
        public float p3SideScale = 100;

        [Header("Pointers")]
        public PolygonCollider2D softOutline;
        /// <summary>
        /// Optional; when set, every pattern outline is intersected with it before shapes are
        /// built.
        /// </summary>
        public PolygonCollider2D hardOutline;

        public Material innerMaterial;
        public Material outerMaterial;
        
        /// <summary>
        /// Root of the last preview; it is destroyed and rebuilt on each generation.
        /// </summary>
        public GameObject generatedPreview;
        /// <summary>
        /// Rotation in degrees, read by the grid, hex and circle patterns to orient their layout.
        /// </summary>
        [Range(-180, 180)]
        public float angle = 0;
        private List<ScaleShape> shapes = null;
        /// <summary>
        /// Kept only so OnDrawGizmos can show the debug data of the pattern that produced the
        /// current preview.
        /// </summary>
        private ScalePattern lastPattern;
        public bool showPatternGizmos;

        [ContextMenu("Show Preview")]
        public void ShowPreview()
        {
            GenerateShapes();
        }

        /// <summary>
        /// Builds a fresh instance of each enabled pattern and lets PickRandom choose among them,
        /// so enabling several gives a varying layout per generation.
        /// </summary>
        private ScalePattern GetScalePattern()
        {
            List<ScalePattern> options = new List<ScalePattern>();
            if(enableSingle)
                options.Add(new ScalePattern_Single());
            
            if(enablePenroseP3)
                options.Add(new ScalePattern_PenroseP3());
            
            if (enableGrid)
                options.Add(new ScalePattern_Grid());
            
            if (enableHex)
                options.Add(new ScalePattern_Hex());
            
            if (enableCircles)
                options.Add(new ScalePattern_Circles());

            // No pattern enabled: callers must handle null.
            if (options.Count <= 0)
                return null;

            return options.PickRandom();
        }
        
        private void GenerateShapes()
        {
            ScalePattern pattern = GetScalePattern();
            if (pattern == null)
            {
                Debug.LogError("Generate Shape Failure: No available scale patterns");
                return;
            }
            
            if (softOutline == null)
            {
                Debug.LogError("Generate Shape Failure: Cannot generate shapes without soft outline");
                return;
            }
            
            // The old preview is removed only after both checks pass, so a failed generation
            // leaves the previous result in place.
            if (generatedPreview != null)
                GameObject.DestroyImmediate(generatedPreview);
            
            var result = pattern.GenerateOutlines(this);

            // Clip with hard outlines early so that shapes that go past hard outlines don't get result
            if (hardOutline != null)
            {
                // Copies the collider's points into a list once, for use by every clip call.
                List<Vector2> destPoints = new List<Vector2>(hardOutline.points);
                for (int i = 0; i < result.Count; i++)
                {
                    result[i] = VoHelp2D.ClipShapeIntersect(result[i], destPoints);
                    if (result[i] == null)
                    {
                        // A null clip result means the outline fell outside the hard outline;
                        // removing it and stepping i back keeps the next entry from being skipped.
                        result.RemoveAt(i);
                        i--;
                    }
                }
            }
            
            // Generate shapes
            shapes = new List<ScaleShape>();
            foreach (var path in result)
            {
                var shape = new ScaleShape(path);

                // Area is measured on the clipped outline, so a cell mostly cut away by the hard
                // outline is dropped here.
                if (VoHelp2D.GetArea(shape.baseOutline) < minArea)
                    continue;
                
                shape.innerOutline = VoHelp2D.ExpandShape(shape.baseOutline, innerExpand, arcTolerance,
                    ClipperLib.JoinType.jtRound, ClipperLib.EndType.etClosedPolygon);

                // A null inner outline, for example when shrinking collapses a thin shape,
                // discards the shape without computing the outer one.
                if (shape.innerOutline != null)
                {
                    shape.outerOutline = VoHelp2D.ExpandShape(shape.baseOutline, outerExpand, arcTolerance,
                        ClipperLib.JoinType.jtRound, ClipperLib.EndType.etClosedPolygon);

                    if (shape.outerOutline != null)
                        shapes.Add(shape);
                }
            }
            
            // Set only after generation succeeds, so gizmos never refer to a pattern whose preview
            // was not built.
            this.lastPattern = pattern;
            
            // Create GameObjects
            generatedPreview = new GameObject($"Mesh Preview");
            // worldPositionStays is false so the preview sits at this object's origin and the
            // outline coordinates stay local.
            generatedPreview.transform.SetParent(transform, false);
            
            int shapeCounter = 0;
            foreach (var shape in shapes)
            {
                var gObject = new GameObject($"Scale [{shapeCounter}]");
                gObject.transform.SetParent(generatedPreview.transform, false);
                // Each scale object is centred on its inner outline, and its child meshes and
                // collider are rebased on that centre.
                gObject.transform.localPosition = VoHelp2D.GetCenter(shape.innerOutline);
                
                // The inner mesh is placed one unit toward the camera on z (-1), so it draws over
                // the outer mesh at 0.
                CreatePathMesh(shape.innerOutline, gObject.transform, "InnerScale", innerMaterial, -1);
                CreatePathMesh(shape.outerOutline, gObject.transform, "OuterScale", outerMaterial, 0);
                
                // Create Collider
                List<Vector2> colliderPoints = new List<Vector2>();
                foreach (var point in shape.outerOutline)
                {
                    // Outline points are in generator space; subtracting the scale's local
                    // position makes the collider path relative to the scale object.
                    colliderPoints.Add(point - (Vector2)gObject.transform.localPosition);
                }

                var scaleCollider = gObject.AddComponent<PolygonCollider2D>();
                scaleCollider.SetPath(0, colliderPoints.ToArray());
                
                shapeCounter++;
            }
        }

        /// <summary>
        /// Creates a child with a MeshGenerator built from the path, shifted by zOffset along z and
        /// rebased on the parent's local position.
        /// </summary>
        private void CreatePathMesh(List<Vector2> path, Transform parent, string name, Material material, float zOffset = 0)
        {
            var pathObject = new GameObject(name);
            pathObject.transform.SetParent(parent, false);
            // Applied after parenting, so the offset adds to the world position of the child at
            // the parent's origin.
            pathObject.transform.position += Vector3.forward * zOffset;
                
            List<Vector2> meshPoints = new List<Vector2>();
            foreach (var point in path)
            {
                // With parent at local (40, 10), a path point (50, 30) becomes (10, 20) in the
                // child's space.
                meshPoints.Add(point - (Vector2)parent.localPosition);
            }
                
            pathObject.AddComponent<MeshFilter>();
            var renderer = pathObject.AddComponent<MeshRenderer>();
            var generator = pathObject.AddComponent<MeshGenerator>();
            generator.outline = meshPoints;
            generator.Generate();
            renderer.sharedMaterial = material;
        }
        
        /// <summary>
        /// Draws a sphere at the origin, the soft outline as a closed loop, and, if enabled, the
        /// last pattern's debug gizmos.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.TransformPoint(origin), 10);
            if (softOutline != null)
            {
                Gizmos.color = Color.black;
                
                for (var i = 0; i < softOutline.points.Length; i++)
                {
                    // The next index wraps through WrapCount, so the final edge joins the last
                    // point to the first.
                    Gizmos.DrawLine(transform.TransformPoint(softOutline.points[i]),
                        transform.TransformPoint(softOutline.points[(i + 1).WrapCount(softOutline.points.Length)]));
                }
            }

            if (lastPattern != null && showPatternGizmos)
            {
                lastPattern.OnDrawGizmos(transform);
            }
        }

        private void OnValidate()
        {
            // Keeps the flood-fill origin on whole units whenever inspector values change.
            origin = new Vector2(Mathf.RoundToInt(origin.x), Mathf.RoundToInt(origin.y));
        }
    }
}
