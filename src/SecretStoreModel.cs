/*
 * Holds the secret store's state and exchanges messages with the server on group 22: command 5
 * opens the store, 6 buys an item and 7 refreshes the stock. An open reply fills secretStoreValue
 * and notifies observers, and GetStoreItemListCollection turns its shop list into a collection for
 * the view. A purchase needs UpdateSelected to have stored the bought item first, so that the buy
 * reply can mark it as owned. Both the buy reply and the refresh reply re-send the open request,
 * which reloads the store.
 */
using System.Collections.Generic;

public class SecretStoreModel : Model {

    private SocketManager mSocketManager;
    private ListCollection mSecretStoreItemCollection;

    public SecretStoreValue secretStoreValue;
    public SecretStoreItemValue selectedItem;

    public SecretStoreModel() {

        mSocketManager = SocketManager.GetInstance();

        // Each callback is keyed by group and command, matching the PushMessage calls below.
        mSocketManager.RegisterCallback(22, 5, OnOpenSecretStoreCallback, true);
        mSocketManager.RegisterCallback(22, 6, OnBuySecretStoreItemCallback, true);
        mSocketManager.RegisterCallback(22, 7, OnRefreshSecretStoreItemCallback, true);
    }

    private void OnOpenSecretStoreCallback(ASObject response, ASObject request) {

        if (ActionResult.Check(response["actionResult"])) {

            secretStoreValue = ObjectHelper.Get<SecretStoreValue>(response);

            NotifyAnObserver("open_secret_store_succeed", null);
        }
    }

    private void OnBuySecretStoreItemCallback(ASObject response, ASObject request) {

        if (ActionResult.Check(response)) {

            if (null != selectedItem) {

                // has = 1 marks the item as bought; the item renderer enables its buy button only
                // while has is 0.
                selectedItem.has = 1;

                mSecretStoreItemCollection.UpdateItem(selectedItem);
            }

            DoOpenSecretStore();

            LabelAlert.Show("Exchanged successfully.");

            NotifyAnObserver("buy_secret_store_item_succeed", null);
        }
    }

    private void OnRefreshSecretStoreItemCallback(ASObject response, ASObject request) {

        if (ActionResult.Check(response["actionResult"])) {

            DoOpenSecretStore();
        }
    }

    /// <summary>
    /// Returns null until an open reply has set secretStoreValue. Each call discards the previous
    /// collection and builds a new one, so the buy reply updates the collection from the most
    /// recent call.
    /// </summary>
    public ListCollection GetStoreItemListCollection() {

        if (null == secretStoreValue) {

            return null;
        }

        if (null != mSecretStoreItemCollection) {

            mSecretStoreItemCollection.Clear();
            mSecretStoreItemCollection = null;
        }

        List<SecretStoreItemValue> list = secretStoreValue.shopList;

        mSecretStoreItemCollection = new ListCollection();

        for (int i = 0; i < list.Count; i++) {

            mSecretStoreItemCollection.Add(list[i]);
        }

        return mSecretStoreItemCollection;
    }

    public void DoOpenSecretStore() {

        mSocketManager.PushMessage(22, 5, null);
    }

    public void UpdateSelected(SecretStoreItemValue value) {

        // The stored item is the one the buy reply marks as owned, so set it before calling
        // DoBuySecretStoreItem.
        if (selectedItem != value) {

            selectedItem = value;
        }
    }

    public void DoBuySecretStoreItem(int sid, int id) {

        ASObject obj = new ASObject();

        obj["sid"]  = sid;
        obj["id"]   = id;

        mSocketManager.PushMessage(22, 6, obj);
    }

    public void DoRefreshSecretStore(int from = 0) {

        ASObject obj = new ASObject();

        obj["from"] = from;

        mSocketManager.PushMessage(22, 7, obj);
    }
}
