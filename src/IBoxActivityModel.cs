namespace AssemblyCSharp
{
    /// <summary>
    /// The lucky box model as its screen sees it (BoxActivityModel).
    /// </summary>
    public interface IBoxActivityModel : IModel
    {
        void DoGetBoxKeyListRequest();

        void DoUseDirect(ASObject args);

        void DoBuy(ASObject args);
    }
}
