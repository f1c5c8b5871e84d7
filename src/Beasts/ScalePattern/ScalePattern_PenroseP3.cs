/*
 * Fills the generator's soft outline with a tiling of two rhombus types, whose edges carry ids
 * that may only meet their complementary id. Generation starts from one shape at the origin. It
 * repeatedly takes a pending corner inside the outline and attaches shapes along that corner's
 * open edge until the corner is closed, rejecting any edge that would point into the wedge already
 * filled there. Corners are shared through a dictionary keyed by position rounded to thousandths,
 * so a shared edge is recognized by its corner objects. If a corner cannot be closed, the whole
 * tiling restarts, up to 50 times. Each shape's vertices are returned scaled from 100-unit
 * internal sides to the generator's side scale.
 */
#pragma warning disable 0219
using System;
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.ScalePattern
{
	public class ScalePattern_PenroseP3 : ScalePattern
	{
		/// <summary>
		/// Every edge is 100 internal units long. resultScale = sideScale / 100 converts to outline
		/// space: a side scale of 0.5 gives 0.005, mapping the internal point (200, 0) to (1, 0).
		/// </summary>
		private const float kSideLength = 100f;
		
		[Range(0, 20)]
		public int showCorner;
		[Range(-180, 180)]
		public float testAngle;
		
		private Vector2 origin;
		private float resultScale => sideScale / kSideLength;
		private List<Shape> shapes = new List<Shape>();
		private Dictionary<int, Corner> cornerDict = new Dictionary<int, Corner>();
		private List< Corner> pendingCorners = new List<Corner>();
		private List<Vector2> outline;
		private float sideScale;
		/// <summary>
		/// Caps the corner steps in one attempt. Reaching the cap logs an error and ends generation
		/// with whatever shapes exist.
		/// </summary>
		private const int kMaxCornerSteps = 10000;

		public enum SideId
		{
			None,
			A_Male,
			A_Female,
			B_Male,
			B_Female,
		}

		/// <summary>
		/// ids[i] labels side i, and angles[i] is the heading change applied after walking side i.
		/// The four turns sum to 360, so the rhombus closes.
		/// </summary>
		public class ShapeDef
		{
			public SideId[] ids		{ get; private set; }
			public float[] angles	{ get; private set; }
			
			public ShapeDef(SideId[] ids, float[] angles)
			{
				this.ids = ids;
				this.angles = angles;
			}
		}

		/// <summary>
		/// pendingLine1 and pendingLine2 bound the open gap around this vertex. Once a shape fills
		/// the last gap, the corner is solved and rejects further edges.
		/// </summary>
		private class Corner
		{
			public Vector2 position		{ get; private set; }
			public bool isSolved		{ get; private set; }
			public Line pendingLine1	{ get; private set; }
			public Line pendingLine2	{ get; private set; }
			
			public List<Line> lines		{ get; private set; }
			private bool waitingForPair;
			public bool hasLines => lines.Count > 0;
			
			public Corner(Vector2 position)
			{
				this.position = position;
				this.lines = new List<Line>();
				this.isSolved = false;
			}
			
			public void AddLine(Line newLine)
			{
				if (isSolved)
				{
					Debug.LogError($"Adding {newLine} to solved corner {this}");
				}

				// AddShape delivers each shape's two edges at this corner one after the other, so
				// calls come in pairs. The first call of a pair only records the line.
				if (!waitingForPair)
				{
					waitingForPair = true;
				}
				else
				{
					var line1 = lines[lines.Count - 1];
					if (pendingLine1 == null && pendingLine2 == null)
					{
						pendingLine1 = line1;
						pendingLine2 = newLine;
					}
					else
					{
						// Each bound that matches one of the new shape's edges moves to that
						// shape's other edge, which widens the filled wedge.
						if (pendingLine1.DoesMatch(newLine))
						{
							pendingLine1 = line1;
						}
						else if (pendingLine1.DoesMatch(line1))
						{
							pendingLine1 = newLine;
						}
						
						if (pendingLine2.DoesMatch(newLine))
						{
							pendingLine2 = line1;
						}
						else if (pendingLine2.DoesMatch(line1))
						{
							pendingLine2 = newLine;
						}

						// Both bounds now sit on this shape's edges, which means both of its edges
						// matched the old bounds and the last gap is filled.
						if (pendingLine1 == newLine && pendingLine2 == line1)
						{
							isSolved = true;
						}
						else if (pendingLine1 == line1 && pendingLine2 == newLine)
						{
							isSolved = true;
						}
					}

					waitingForPair = false;
				}
				
				lines.Add(newLine);
			}
			
			/// <summary>
			/// Rejects a direction strictly inside the filled wedge, which runs upward from angle2
			/// to angle1. A direction equal to a bound passes, so a new shape can share that edge.
			/// Example: bounds 30 and 300 make angle1 390. A test of 0 becomes 360, which is
			/// inside, so the result is false. A test of 200 (and 560) is outside, so the result is
			/// true.
			/// </summary>
			public bool IsValidNewAngle(float angle)
			{
				if (isSolved)
				{
					return false;
				}

				if (pendingLine1 == null || pendingLine2 == null)
				{
					return true;
				}
				
				var testAngle = Mathf.RoundToInt(angle);
				var angle1 = Mathf.RoundToInt(pendingLine1.GetRelativeAngle(this));
				var angle2 = Mathf.RoundToInt(pendingLine2.GetRelativeAngle(this));
				
				if (angle1 < angle2)
				{
					angle1 += 360;
				}
				
				if (testAngle > angle2 && testAngle < angle1) return false;
				
				testAngle += 360;
				if (testAngle > angle2 && testAngle < angle1) return false;
				
				return true;
			}
			
			/// <summary>
			/// Measures the open gap upward from pendingLine1 to pendingLine2 and calls it acute
			/// below 90 degrees. Both bounds must already be set.
			/// </summary>
			public bool IsAcute()
			{
				var angle1 = pendingLine1.GetRelativeAngle(this);
				var angle2 = pendingLine2.GetRelativeAngle(this);
				if (angle2 < angle1)
				{
					angle2 += 360;
				}

				var angleDiff = angle2 - angle1;
				return angleDiff < 90;
			}

			public void DrawGizmos(Transform transform)
			{
				Gizmos.color = isSolved ? Color.blue : Color.yellow;
				Gizmos.DrawWireSphere(transform.TransformPoint(position), 10);

				if (!isSolved && pendingLine1 != null && pendingLine2 != null)
				{
					Gizmos.color = Color.white;
					Gizmos.color = Color.black;
				}
			}

			public override string ToString()
			{
				return $"({Mathf.RoundToInt(position.x)}, {Mathf.RoundToInt(position.y)} / {GetHashCode()})";
			}

			public override int GetHashCode()
			{
				return GetHashCode(position);
			}

			public static int GetHashCode(Vector2 position)
			{
				// Scales each coordinate by 1000, rounds it, and offsets it before hashing the
				// pair. For example, x = 12.3456 becomes 12346. This lets AddShape find an
				// existing corner from a walked position, while Corner equality stays by
				// reference.
				return Tuple.Create((float)Mathf.RoundToInt(position.x * 1000) + (float)int.MaxValue / 2f,
					(float)Mathf.RoundToInt(position.y * 1000) + (float)int.MaxValue / 2f).GetHashCode();
			}
		}
		
		/// <summary>
		/// A directed side of one shape. DoesMatch compares corner objects in either direction, so
		/// lines of two shapes match when they join the same corners.
		/// </summary>
		private class Line
		{
			public SideId id;
			public Corner cornerA;
			public Corner cornerB;
			public Shape shape;
			
			public float angle => VoHelp2D.GetAngle(cornerB.position - cornerA.position);

			public bool DoesMatch(Line otherLine)
			{
				return (cornerA == otherLine.cornerA && cornerB == otherLine.cornerB) ||
				       (cornerA == otherLine.cornerB && cornerB == otherLine.cornerA);
			}

			/// <summary>
			/// Gives the line's direction leaving the given corner, turned 180 degrees when leaving
			/// from cornerB. A corner not on the line logs an error and yields 0.
			/// </summary>
			public float GetRelativeAngle(Corner corner)
			{
				if (corner == cornerA)
				{
					return angle;
				}

				if (corner == cornerB)
				{
					return (angle + 180).WrapAngle();
				}
				
				Debug.LogError($"Corner {corner} is not part of line {this}");
				return 0;
			}

			public override string ToString()
			{
				return $"Line[{cornerA}<->{cornerB} {angle}°]";
			}

			public void DrawGizmos(Transform transform, Vector2 shapeCenter)
			{
				// Color follows the id's enum position: None is black, A ids are red and B ids are
				// green, with Male pale. Lines are pulled 5% toward the shape center so that
				// neighbors' shared edges stay apart.
				var colors = new[]
				{
					Color.black,
					Color.Lerp(Color.red, Color.white, 0.75f),
					Color.Lerp(Color.red, Color.black, 0f),
					Color.Lerp(Color.green, Color.white, 0.75f),
					Color.Lerp(Color.green, Color.black, 0f),
				};
				Gizmos.color = colors[(int) id];
				Gizmos.DrawLine(
					transform.TransformPoint(Vector3.Lerp(cornerA.position, shapeCenter, 0.05f)),
					transform.TransformPoint(Vector3.Lerp(cornerB.position, shapeCenter, 0.05f)));
			}
		}

		/// <summary>
		/// lines[i] is side i, and consecutive lines share corners, so the lines' cornerA values
		/// list the shape's vertices in order.
		/// </summary>
		private class Shape
		{
			public Vector2 position;
			public float angle;
			public Line[] lines;
			
			public Shape[] attachedShapes;
			
			public Shape(int numSides, Vector2 position, float angle)
			{
				this.position = position;
				this.angle = angle;
				this.lines = new Line[numSides];
				this.attachedShapes = new Shape[numSides];
			}
			
			public void DrawGizmos(Transform transform)
			{
				var centerOfMass = Vector2.zero;
				var pointCount = 0f;
				foreach (var line in lines)
				{
					centerOfMass += line.cornerA.position;
					centerOfMass += line.cornerB.position;
					pointCount += 2;
				}
				centerOfMass /= pointCount;
				
				foreach(var line in lines)
				{
					line.DrawGizmos(transform, centerOfMass);
				}
			}

			public List<Vector2> GetOutline(float scale)
			{
				var outline = new List<Vector2>();
				foreach (var line in lines)
				{
					outline.Add(line.cornerA.position * scale);
				}

				return outline;
			}
		}
		
		/// <summary>
		/// Prefers the first pending corner whose open gap is under 90 degrees; otherwise it takes
		/// the oldest. The caller only calls this when the list is non-empty.
		/// </summary>
		private Corner GetNextPendingCorner()
		{
			foreach (var corner in pendingCorners)
			{
				if (corner.hasLines && corner.IsAcute())
				{
					return corner;
				}
			}
			
			return pendingCorners[0];
		}

		private Shape AddShape(Vector2 position, float angle, ShapeDef shapeDef, int startIndex = 0)
		{
			// Walks the rhombus from position. Each step reuses or creates the corner at the
			// current point, advances 100 units, then turns by the definition's angle. startIndex
			// chooses which side begins at position.
			var shape = new Shape(4, position, angle);

			var cornerPosition = position;
			var cornerAngle = angle;
			var corners = new Corner[4];
			for (var i = 0; i < 4; i++)
			{
				var index = VoHelp.Wrap(i + startIndex, 0, 4);
				var cornerHash = Corner.GetHashCode(cornerPosition);
				Corner corner;
				// Corners are registered before validation, so a rejected shape can leave lineless
				// corners behind. Only corners inside the outline become pending, which stops
				// growth at the boundary.
				if (!cornerDict.ContainsKey(cornerHash))
				{
					corner = new Corner(cornerPosition);
					cornerDict[cornerHash] = corner;
					if (IsContained(cornerPosition))
					{
						pendingCorners.Add(corner);
					}
				}
				else
				{
					corner = cornerDict[cornerHash];
				}
				corners[index] = corner;
				
				
				cornerPosition += VoHelp2D.GetVector(cornerAngle, kSideLength);
				cornerAngle += shapeDef.angles[index];
			}

			var valid = true;
			for (var i = 0; i < 4; i++)
			{
				var index = VoHelp.Wrap(i + startIndex, 0, 4);
				var newLine = new Line();
				newLine.shape			= shape;
				newLine.id				= shapeDef.ids[index];
				newLine.cornerA			= corners[index];
				newLine.cornerB			= corners[VoHelp.Wrap( index + 1, 0, 4)];
				if (!newLine.cornerA.IsValidNewAngle(newLine.GetRelativeAngle(newLine.cornerA)))
				{
					valid = false;
				}
				else if (!newLine.cornerB.IsValidNewAngle(newLine.GetRelativeAngle(newLine.cornerB)))
				{
					valid = false;
				}
				shape.lines[index]		= newLine;
			}
			
			if (valid)
			{
				// Each corner receives this shape's incoming edge from the first loop and its
				// outgoing edge from the second, which is the pair Corner.AddLine expects.
				for (var i = 0; i < 4; i++)
				{
					var index = VoHelp.Wrap(i + startIndex, 0, 4);
					var line = shape.lines[index];
					line.cornerB.AddLine(line);
				}
				
				for (var i = 0; i < 4; i++)
				{
					var index = VoHelp.Wrap(i + startIndex, 0, 4);
					var line = shape.lines[index];
					line.cornerA.AddLine(line);
				}
				
				return shape;
			}

			return null;
		}

		/// <summary>
		/// Starts the new shape at the line's cornerB, heading back toward cornerA, with the first
		/// side whose id complements the line's. Both definitions list all four non-None ids.
		/// </summary>
		private Shape AddShape(Line attachToLine, ShapeDef shapeDef)
		{
			var matchingId = GetMatchingSide(attachToLine.id);
			var newShapeStartId = -1;
			for (int i = 0; i < shapeDef.ids.Length; i++)
			{
				if (shapeDef.ids[i] == matchingId)
				{
					newShapeStartId = i;
					break;
				}
			}
			return AddShape(attachToLine.cornerB.position, attachToLine.GetRelativeAngle(attachToLine.cornerB),shapeDef, newShapeStartId);
		}

		private void SolveCorner(Corner corner, ShapeDef shapeDef)
		{
			SolveCorner(corner, new[] { shapeDef });
		}

		
		/// <summary>
		/// Keeps attaching shapes to pendingLine1 until the corner closes, trying a shuffled option
		/// and then the other one. It stops when neither fits, or with a warning after 20 added
		/// shapes.
		/// </summary>
		private void SolveCorner(Corner corner, ShapeDef[] optionsList)
		{
			var failCount = 0;
			while (!corner.isSolved && failCount < 20)
			{
				var line = corner.pendingLine1;
				var shuffledOptions = optionsList.ShuffleList();
				var newShape = AddShape(line, shuffledOptions[0]);
				if (newShape == null && shuffledOptions.Count > 1)
				{
					newShape = AddShape(line, shuffledOptions[1]);
				}

				if (newShape == null)
				{
					break;
				}
				
				shapes.Add(newShape);
				failCount++;
			}

			if (failCount >= 20)
			{
				Debug.LogWarning("Failed to solve");
			}
		}

		private bool IsContained(Vector2 position)
		{
			return (position * resultScale).IsPointInPolygon(outline);
		}

		private bool IsMatch(SideId id1, SideId id2)
		{
			return id2 == GetMatchingSide(id1);
		}

		private SideId GetMatchingSide(SideId id)
		{
			switch (id)
			{
				case SideId.A_Male:		return SideId.A_Female;
				case SideId.A_Female:	return SideId.A_Male;
				case SideId.B_Male:		return SideId.B_Female;
				case SideId.B_Female:	return SideId.B_Male;
				default:				return SideId.None;
			}
		}
		
		public override List<List<Vector2>> GenerateOutlines(ScalePatternGenerator generator)
		{
			this.sideScale = generator.p3SideScale;
			origin = generator.origin;
			origin /= resultScale;
			outline = new List<Vector2>(generator.softOutline.points);

			if (!IsContained(origin))
			{
				Debug.LogError($"Origin ({origin}) is not contained in outline");
				return new List<List<Vector2>>();
			}

			// A turns by 36 and 144 degrees, giving the narrower rhombus; B turns by 72 and 108.
			var A = new ShapeDef(new[] { SideId.A_Male, SideId.A_Female, SideId.B_Female, SideId.B_Male },
				new[] { 36f, 144f, 36f, 144f });
			var B = new ShapeDef(new[] { SideId.A_Female, SideId.B_Female, SideId.B_Male, SideId.A_Male },
				new[] { 72f, 108f, 72f, 108f });
			var shapeDefs = new ShapeDef[] { A, B };
			
			var retry = false;
			var retryCount = 0;
			do
			{
				shapes = new List<Shape>();
				cornerDict = new Dictionary<int, Corner>();
				pendingCorners = new List<Corner>();
				retry = false;
				
				var shapeDef = UnityEngine.Random.value < 0.5f ? A : B;
				
				// The first shape, placed at the floored origin, is always accepted because all
				// its corners are new.
				var initialShape = AddShape(new Vector2(Mathf.Floor(origin.x), Mathf.Floor(origin.y)), generator.angle, shapeDef);
				shapes.Add(initialShape);
				var safety = 0;
				retry = false;
				while (pendingCorners.Count > 0 && safety < kMaxCornerSteps)
				{
					var corner = GetNextPendingCorner();
					if (corner.hasLines)
					{
						// The first corner may only use the initial definition; later corners can
						// use either.
						if (safety == 0)
						{
							SolveCorner(corner, shapeDef);
						}
						else
						{
							SolveCorner(corner, shapeDefs);
						}

						// An unclosable corner abandons the attempt and restarts the tiling from
						// empty state.
						if (!corner.isSolved)
						{
							retry = true;
							break;
						}
					}
					else
					{
						// A lineless corner came from a rejected shape, so it is dropped, and a
						// later shape at that spot creates a fresh corner.
						cornerDict.Remove(corner.GetHashCode());
					}
					pendingCorners.Remove(corner);
					safety++;
				}

				if (safety >= kMaxCornerSteps)
				{
					Debug.LogError("Infinite Loop");
					break;
				}

				retryCount++;
			} while (retry && retryCount < 50);

			// After 50 failed attempts, the result is empty rather than partial.
			if (retry)
			{
				shapes.Clear();
				Debug.LogError("Too many failures");
			}
			
			var finalOutlines = new List<List<Vector2>>();
			foreach (var shape in shapes)
			{
				finalOutlines.Add(shape.GetOutline(resultScale));
			}
			
			return finalOutlines;
		}
	}
}
