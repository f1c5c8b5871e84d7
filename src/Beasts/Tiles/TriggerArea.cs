/*
 * Caches the object's TileShape in Awake and tests points against its world-space path.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Vo;

namespace BeastBreaker.Beasts.Tiles {
[RequireComponent(typeof(TileShape))]
public class TriggerArea : MonoBehaviour
{
	public TileShape shape { get; private set; }

	void Awake()
	{
		shape = GetComponent<TileShape>();
	}

	public bool ContainsPoint(Vector3 point) {
		return VoHelp2D.IsPointInPolygon(point, shape.GetPath());
	}
}

}
