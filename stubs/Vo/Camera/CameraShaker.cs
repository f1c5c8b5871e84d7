// Stand-in for the maker's framework Vo (not published): the shaker of WorldCamera (global namespace). Each shake
// adds an oscillating offset that fades out over its duration; WorldCamera applies the sum to its camera.
using System.Collections.Generic;
using UnityEngine;

public class CameraShaker
{
    private class ActiveShake
    {
        public ShakeDefinition definition;
        public float magnitude;
        public float time;
    }

    private readonly List<ActiveShake> shakes = new List<ActiveShake>();

    public Vector2 offset { get; private set; }

    public void Shake(ShakeDefinition definition, float magnitude = 1f)
    {
        if (definition == null || definition.duration <= 0f)
        {
            return;
        }
        shakes.Add(new ActiveShake { definition = definition, magnitude = magnitude });
    }

    // Moves every shake on by deltaTime and recomputes the offset.
    public void Advance(float deltaTime)
    {
        Vector2 sum = Vector2.zero;
        for (int i = shakes.Count - 1; i >= 0; i--)
        {
            ActiveShake shake = shakes[i];
            shake.time += deltaTime;
            if (shake.definition == null || shake.time >= shake.definition.duration)
            {
                shakes.RemoveAt(i);
                continue;
            }
            float fade = 1f - shake.time / shake.definition.duration;
            float phase = 2f * Mathf.PI * shake.definition.frequency * shake.time;
            Vector2 direction = new Vector2(Mathf.Sin(phase), Mathf.Cos(phase * 1.3f));
            sum += direction * (shake.definition.amplitude * shake.magnitude * fade);
        }
        offset = sum;
    }
}
