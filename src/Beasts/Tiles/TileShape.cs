/*
 * Abstract base for tile outlines: subclasses supply a local point path, and the base converts it
 * to world space, offsets it by mortarSize into inner and outer outlines using the chosen corner
 * join, and builds a matching polygon collider. Editing and gizmos apply only while no Tile shares
 * the object; isValid stays false unless a subclass overrides it.
 */
using System.Collections.Generic;
using UnityEngine;
using Vo;
using ClipperLib;

namespace BeastBreaker.Beasts.Tiles {

[DisallowMultipleComponent]
public abstract class TileShape : MonoBehaviour {
	private const float kArcTolerance = 3000f;
	private const float kArcToleranceCollider = 10000f;
	public float mortarSize = 8f;
	public JoinType cornerType = JoinType.jtRound;

	public bool canEdit { get { return GetComponent<Tile>() == null; } }
	public virtual bool isValid { get { return false; } }
	
	//
	// Generate Geometry
	//
	public abstract List<Vector2> GetLocalPath();

	public virtual List<Vector2> GetPath() {
		return VoHelp2D.LocalToGlobal(GetLocalPath(), transform);
	}

	public virtual Vector2 GetCenter() {
		return transform.position;
	}

	public virtual List<Vector2> GetInnerOutline() {
		// Offsets the world path and then converts it back to local space, so mortarSize is
		// measured in world units here.
		return VoHelp2D.GlobalToLocal(VoHelp2D.ExpandShape(GetPath(), -mortarSize, kArcTolerance, cornerType), transform);
	}

	public virtual List<Vector2> GetOuterOutline() {
		return VoHelp2D.GlobalToLocal(VoHelp2D.ExpandShape(GetPath(), mortarSize, kArcTolerance, cornerType), transform);
	}

	public virtual Collider2D CreateCollider() {
		// pad the area a little so it overlaps
		// the edge of the tile and grabs it slightly
		var path = VoHelp2D.ExpandShape(GetLocalPath(), mortarSize, kArcToleranceCollider, cornerType);
		var collider = gameObject.AddComponent<PolygonCollider2D>();
		collider.SetPath(0, path.ToArray());

		return collider;
	}

	public virtual void OnDrawGizmos() {
		// only draw for source objects
		if (!canEdit) {
			return;
		}
		
		Gizmos.color = Color.white;
		VoHelp2D.DrawPathGizmos(GetPath());
	}
}

}
