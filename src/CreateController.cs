using UnityEngine;

/// <summary>
/// Character creation for a new account: a random name (female with the Female toggle), another
/// on Random; Confirm sends it and a created character enters as a normal enter does.
/// </summary>
public class CreateController : Controller
{
    private UIInput mNameInput;
    private UIToggle mFemaleToggle;
    private LoginModel mModel;

    protected override void Start()
    {
        mModel = ModelManager.GetModel<LoginModel>();
        mModel.AddObserver("CreateFailed", OnCreateFailed);

        mNameInput = UnityHelper.Get<UIInput>(transform, "Name/Input");
        mFemaleToggle = UnityHelper.Get<UIToggle>(transform, "Gender/Female");
        UIButton randomButton = UnityHelper.GetButton(transform, "Name/RandomButton");
        UIButton confirmButton = UnityHelper.GetButton(transform, "ConfirmButton");
        EventDelegate.Add(randomButton.onClick, OnRandomName);
        EventDelegate.Add(confirmButton.onClick, OnConfirm);
        OnRandomName();
    }

    protected override void OnDestroy()
    {
        if (mModel != null)
        {
            mModel.RemoveObserver("CreateFailed", OnCreateFailed);
        }
        base.OnDestroy();
    }

    private void OnRandomName()
    {
        mNameInput.value = mFemaleToggle.value ? RandomName.GetFemaleName() : RandomName.GetMaleName();
    }

    private void OnConfirm()
    {
        mModel.DoCreate(mNameInput.value);
    }

    private void OnCreateFailed(object data)
    {
        Alert.Show(data.ToString(), string.Empty, AlertType.OK);
    }
}
