namespace WP.Plugins
{
    /// <summary>
    /// The new-player guide's state: the step it runs next (0 when no guide runs).
    /// </summary>
    public class GuideModel : Model
    {
        public int Step;
    }
}
