using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Beasts.Tiles {
	
/// <summary>
/// An adjacency list structure for Tiles.
/// (A slow, but easy-to-understand structure to describe the connections between two point shapes.)
/// </summary>
public class TileAdjacencyMatrix : MonoBehaviour, ISerializationCallbackReceiver
{
	/// <summary>
	/// Unity does not serialize dictionaries, so this is mirrored into the three lists below.
	/// </summary>
	Dictionary<GameObject, List<GameObject>> adjacencies = new Dictionary<GameObject, List<GameObject>>();
	/// <summary>
	/// Counts undirected links, and each one is stored as two directed entries.
	/// </summary>
	int numAdjacencies;
	public bool isVisible => _isVisible;
	public float scale => _scale;
	public Color color => _color;
	[SerializeField] bool _isVisible = true;
	[SerializeField, ShowIfBool(nameof(_isVisible))] float _scale = 1f;
	[SerializeField, ShowIfBool(nameof(_isVisible))] Color _color = Color.red;
	
	// Data that unity will serialize and use yo restore the dictionary of adjacencies when they build and play the game
	[SerializeField, HideInInspector] List<GameObject> serializedAdjacencyKeys = new List<GameObject>();
	[SerializeField, HideInInspector] List<int> serializedAdjacencyLengths = new List<int>();
	[SerializeField, HideInInspector] List<GameObject> serializedAdjacencyValues = new List<GameObject>();
	
	//
	// Query
	//
	public List<Tile> GetAdjacentTiles(Tile tile) {
		List<Tile> result = new List<Tile>();
		// Unknown tiles give an empty list, and neighbours whose object has lost its Tile
		// component are skipped.
		if (adjacencies.ContainsKey(tile.gameObject)) {
			foreach (var obj in adjacencies[tile.gameObject]) {
				Tile objTile = obj.GetComponent<Tile>();
				if (objTile) {
					result.Add(objTile);
				}
			}
		}
		return result;
	}

	//
	// Editor
	//
	public void AddAdjacency(Tile tile1, Tile tile2) {
		// Notice that we need to maintain a bi-directional graph of links
		// This may look redundant but we're going to be doing a L O T of lookups so it's faster to deal with it at the time that we need to add an adjacency
		bool added = AddMonodirectionalAdjacency(tile1, tile2) && AddMonodirectionalAdjacency(tile2, tile1);
		// && short-circuits. The count only rises when both directions were newly added, and if
		// tile1→tile2 already existed the reverse is not attempted.
		if (added) {
			// We only want to increment the "number of adjacencies" when we truly added an adjacency
			numAdjacencies++;
		}
	}

	/// <summary>
	/// An empty list is created for fromTile even when no link ends up being added.
	/// </summary>
	bool AddMonodirectionalAdjacency(Tile fromTile, Tile toTile) {
		if (!adjacencies.ContainsKey(fromTile.gameObject)) {
			adjacencies.Add(fromTile.gameObject, new List<GameObject>());
		}
		
		List<GameObject> fromTileAdjacencies = adjacencies[fromTile.gameObject];
		if (!fromTileAdjacencies.Contains(toTile.gameObject)) {
			fromTileAdjacencies.Add(toTile.gameObject);
			return true;
		}
		return false;
	}

	public void RemoveAdjacency(Tile tile1, Tile tile2) {
		// Notice that we need to maintain a bi-directional graph of links
		// This may look redundant but we're going to be doing a L O T of lookups so it's faster to deal with it at the time that we need to add an adjacency
		bool removed = RemoveMonodirectionalAdjacency(tile1, tile2) && RemoveMonodirectionalAdjacency(tile2, tile1);
		// Same short-circuit as adding: the count drops only when both directed entries were
		// present and removed.
		if (removed) {
			// We only want to decrement the "number of adjacencies" when we truly removed an adjacency
			numAdjacencies--;
		}
	}

	bool RemoveMonodirectionalAdjacency(Tile fromTile, Tile toTile) {
		if (adjacencies.ContainsKey(fromTile.gameObject)) {
			return adjacencies[fromTile.gameObject].Remove(toTile.gameObject);
		}
		return false;
	}

	public bool AreTilesAdjacent(Tile tile1, Tile tile2) {
		// Checks one direction only, relying on links always being stored both ways.
		return adjacencies.ContainsKey(tile1.gameObject) && adjacencies[tile1.gameObject].Contains(tile2.gameObject);
	}

	public int GetNumberOfAdjacencies() {
		return numAdjacencies;
	}

	public void Clear() {
		adjacencies.Clear();
		numAdjacencies = 0;
	}

	//
	// Serialization
	//
	public void OnBeforeSerialize() {
		// Convert dictionary into a list we can serialize
		serializedAdjacencyKeys.Clear();
		serializedAdjacencyLengths.Clear();
		serializedAdjacencyValues.Clear();
		
		// keys[i] owns the next lengths[i] entries in values, in key order. Keys A and B with
		// lengths 2 and 1 store values as [A's two neighbours, B's one].
		foreach (KeyValuePair<GameObject, List<GameObject>> kvp in adjacencies) {
			var adjacentTiles = kvp.Value;
			GameObject targetTile = kvp.Key;

			serializedAdjacencyKeys.Add(targetTile);
			serializedAdjacencyLengths.Add(adjacentTiles.Count);

			foreach (var t in adjacentTiles) {
				serializedAdjacencyValues.Add(t);
			}
		}
	}

	public void OnAfterDeserialize() {
		// Convert list back into a dictionary
		adjacencies = new Dictionary<GameObject, List<GameObject>>();
		numAdjacencies = 0;

		int adjacencySerializationIndex = 0;
		// The index advances by the full stored length even when the key or entries are null, so
		// later keys stay aligned with their values.
		for (int i = 0; i < serializedAdjacencyKeys.Count; i++) {
			var tile = serializedAdjacencyKeys[i];
			var tileAjacencies = new List<GameObject>();
			int numTileAdjacencies = serializedAdjacencyLengths[i];
			// Counted from the stored lengths, before null neighbours are filtered out.
			numAdjacencies += numTileAdjacencies;

			for (int j = adjacencySerializationIndex; j < adjacencySerializationIndex + numTileAdjacencies; j++) {
				GameObject adjacency = serializedAdjacencyValues[j];
				if (adjacency != null) {
					tileAjacencies.Add(adjacency);
				}
			}

			if (tile != null) {
				adjacencies.Add(tile, tileAjacencies);
			}
			adjacencySerializationIndex += numTileAdjacencies;
		}

		// For 3 links there are 6 stored entries, which gives 3. An odd total rounds down.
		numAdjacencies /= 2; // each adjacency is counted twice due to bi-directional graph so divide by 2
	}
}

}
