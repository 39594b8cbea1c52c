// A stand-in of the game engine's UI image, written from the scripts' calls; not the engine.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }
}
