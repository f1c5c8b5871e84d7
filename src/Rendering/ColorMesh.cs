/*
 * Colors a mesh's vertices with a four-corner gradient and animates those corner colors for
 * flashes and blinks. RebuildColors finds the vertices' x/y bounds, blends the corners per vertex
 * and hands the colors to the renderer as an additional vertex stream. Flash and blink coroutines
 * overwrite the public corner colors and rebuild each step, sharing one set of saved start colors
 * that either can restore. Each coroutine captures an id and stops once a newer start or StopBlink
 * bumps it.
 */
using System.Collections;
using UnityEngine;
using Vo;

namespace BeastBreaker.Rendering {

  [RequireComponent(typeof(MeshFilter))]
  [ExecuteAlways]
  public class ColorMesh : VoSerializeMesh {
    [Header("Color")]
    public Color tlColor = Color.white;
    public Color trColor = Color.white;
    public Color blColor = Color.white;
    public Color brColor = Color.white;

    /// <summary>
    /// Generation counters: a running coroutine exits when the counter no longer matches the value
    /// it captured.
    /// </summary>
    int blinkId, flashId;

    bool flashing, blinking;

    /// <summary>
    /// Base corner colors restored after effects; captured only when neither effect is active, so
    /// an effect's tinted colors are not saved as the base.
    /// </summary>
    Color startTL;
    Color startTR;
    Color startBL;
    Color startBR;

    public override void Awake() {
      base.Awake();
      meshFilter = GetComponent<MeshFilter>();
    }


    /// <summary>
    /// Ends any blink and puts the base colors back.
    /// </summary>
    void OnDisable() {
      StopBlink();
    }

    [ContextMenu("Refresh Meshes")]
    public void RefreshMesh() {
      if (meshFilter == null)
        meshFilter = GetComponent<MeshFilter> ();

      Mesh mesh = meshFilter.sharedMesh;

      // Copies the geometry into a new mesh, so later color writes to sharedMesh land on this copy
      // rather than the mesh it came from.
      Mesh newMesh = new Mesh {
        vertices = mesh.vertices,
        triangles = mesh.triangles,
        normals = mesh.normals,
        uv = mesh.uv,
      };

      meshFilter.sharedMesh = newMesh;

      RebuildColors();

      SaveMesh();
    }

    void OnValidate() {
      if (Application.isPlaying) {
        return;
      }

      if (meshFilter == null) {
        meshFilter = GetComponent<MeshFilter>();
      }

      if (meshRenderer == null) {
        meshRenderer = GetComponent<MeshRenderer>();
      }
    }

    public override void RebuildColors() {
      base.RebuildColors();

      Mesh altMesh = new Mesh {
        vertices = mesh.vertices,
      };

      // Bounds start inverted so the first vertex sets both; z is ignored.
      Vector2 minPos = new Vector2(float.MaxValue, float.MaxValue);
      Vector2 maxPos = new Vector2(float.MinValue, float.MinValue);

      foreach (Vector3 v in altMesh.vertices) {
        minPos.x = Mathf.Min(minPos.x, v.x);
        minPos.y = Mathf.Min(minPos.y, v.y);
        maxPos.x = Mathf.Max(maxPos.x, v.x);
        maxPos.y = Mathf.Max(maxPos.y, v.y);
      }

      int vertexCount = altMesh.vertices.Length;

      Color[] newColors = new Color[vertexCount];

      for (var i = 0; i < vertexCount; i++) {
        // From the Lerp weights, xy (0,0) gives brColor, (1,1) gives tlColor and (0.5,0.5) the
        // average of all four corners.
        Vector2 xy = VoHelp.Delerp(minPos, maxPos, altMesh.vertices[i]);

        Color top = Color.Lerp(trColor, tlColor, xy.x);
        Color bottom = Color.Lerp(brColor, blColor, xy.x);
        Color final = Color.Lerp(bottom, top, xy.y);

        newColors[i] = final;
      }

      altMesh.colors = newColors;
      // Uploads to the GPU and drops the CPU copy, so this mesh cannot be read back afterwards.
      altMesh.UploadMeshData(markNoLongerReadable: true);

      // Destroys the previous stream mesh so each rebuild does not leave one behind.
      if (meshRenderer.additionalVertexStreams != null) {
        DestroyImmediate(meshRenderer.additionalVertexStreams);
      }
      meshRenderer.additionalVertexStreams = altMesh;

      // In edit mode the colors are also baked into the shared mesh and saved.
      if (!Application.isPlaying) {
        meshFilter.sharedMesh.colors = newColors;
        SaveMesh();
      }
    }

    public void Flash(Color flashColor, float fadeTime,
                      Color? endColor = null) {
      // A zero fade does nothing; inactive objects are skipped because StartCoroutine cannot run
      // on them.
      if (fadeTime == 0) { return; }
      if (!gameObject.activeInHierarchy) { return; }

      StartCoroutine(FlashCo(flashColor, fadeTime, endColor));
    }

    IEnumerator FlashCo(Color flashColor, float fadeTime,
                        Color? endColor) {
      if (endColor.HasValue) {
        startTL = endColor.Value;
        startTR = endColor.Value;
        startBL = endColor.Value;
        startBR = endColor.Value;
      }
      else {
        if (!flashing && !blinking) {
          startTL = tlColor;
          startTR = trColor;
          startBL = blColor;
          startBR = brColor;
        }
      }

      flashing = true;
      // Bumping the id cancels any earlier flash at its next yield.
      flashId++;

      int id = flashId;

      tlColor = flashColor;
      trColor = flashColor;
      blColor = flashColor;
      brColor = flashColor;
      RebuildColors();

      yield return null;
      if (id != flashId) { yield break; }

      float time = 0;

      while (time < fadeTime) {
        time += World.deltaTime;

        // Example: fadeTime .2 with 0.1 elapsed blends SmoothOut(0.5) of the way back toward the
        // base colors.
        float alpha = VoHelp.SmoothOut(Mathf.Clamp01(time / fadeTime));

        tlColor = Color.Lerp(flashColor, startTL, alpha);
        trColor = Color.Lerp(flashColor, startTR, alpha);
        blColor = Color.Lerp(flashColor, startBL, alpha);
        brColor = Color.Lerp(flashColor, startBR, alpha);
        RebuildColors();

        yield return null;
        if (id != flashId) { yield break; }
      }

      // Reached only when no newer flash took over; a cancelled flash leaves the flag set for its
      // successor.
      flashing = false;
    }

    public void StartBlink(Color blinkColor) {
      // Each call starts another coroutine; the earlier blink exits after its current wait because
      // blinkId changes.
      StartCoroutine(BlinkCo(blinkColor));
    }

    IEnumerator BlinkCo(Color blinkColor) {
      if (!blinking && !flashing) {
        startTL = tlColor;
        startTR = trColor;
        startBL = blColor;
        startBR = brColor;
      }

      blinking = true;
      blinkId++;

      int id = blinkId;

      bool blinkOn = false;

      do {
        blinkOn = !blinkOn;

        // The on phase tints a quarter of the way toward blinkColor; the off phase shows the base
        // colors.
        tlColor = blinkOn ? Color.Lerp(startTL, blinkColor, .25f) : startTL;
        trColor = blinkOn ? Color.Lerp(startTR, blinkColor, .25f) : startTR;
        blColor = blinkOn ? Color.Lerp(startBL, blinkColor, .25f) : startBL;
        brColor = blinkOn ? Color.Lerp(startBR, blinkColor, .25f) : startBR;
        RebuildColors();

        yield return new WaitForSeconds(blinkOn ? .75f : .75f);
      } while (id == blinkId);
    }

    public void StopBlink() {
      // Restores base colors only when no flash is running, since a running flash fades toward
      // them anyway.
      if (!blinking) { return; }

      blinkId++;
      blinking = false;

      if (!flashing) {
        tlColor = startTL;
        trColor = startTR;
        blColor = startBL;
        brColor = startBR;
        RebuildColors();
      }
    }

  }

}
