// Protocol (module 21, the new-player guide):
// (21,1) save point: request {point} (the checkpoint the guide has reached); no reply is read.
// (21,2) pushed by the server when a feature opens to the player: {step (the first step of its
// walkthrough, e.g. 71000), open (the feature's XmlOpenConditions id)}.
namespace WP.Plugins
{
    /// <summary>
    /// The new-player guide's state: the step it runs next (0: none) and the feature whose walkthrough
    /// it shows (Open).
    /// </summary>
    public class GuideModel : Model
    {
        private const int MODULE = 21;
        private const int CMD_SAVE_POINT = 1;
        private const int CMD_OPEN = 2;

        public int Step;
        public XmlOpenConditions Open;

        public GuideModel()
        {
            SocketManager.GetInstance().RegisterCallback(MODULE, CMD_OPEN, OpenCallback);
        }

        public void DoSavePoint(int point)
        {
            ASObject request = new ASObject();
            request["point"] = point;
            SocketManager.GetInstance().PushMessage(MODULE, CMD_SAVE_POINT, request);
        }

        private void OpenCallback(ASObject response, ASObject request)
        {
            Open = XmlModel.Get<XmlOpenConditions>(response["open"]);
            Step = (int)response["step"];
            if (HasObserver("ExecuteAction"))
            {
                NotifyAnObserver("ExecuteAction");
            }
            else
            {
                PopupManager.AddPopup(AssetManager.LoadModule("Guide"));
            }
        }
    }
}
