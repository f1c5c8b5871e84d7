// Stand-in for FMOD for Unity's RuntimeManager (FMODUnity, not available here). There is no sound device here,
// so PlayOneShot plays nothing.
namespace FMODUnity
{
    public static class RuntimeManager
    {
        // Would play the FMOD event at `path` once; there is no audio output, so it does nothing.
        public static void PlayOneShot(string path)
        {
        }
    }
}
