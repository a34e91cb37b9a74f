// Stand-in for the Unity engine, not the engine: the UI parts that the game's scripts use; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        /// <summary>
        /// A plain field here; in Unity, text is a property whose setter marks the graphic for
        /// redraw.
        /// </summary>
        public string text;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            System.Action calls;
            public void AddListener(System.Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}
