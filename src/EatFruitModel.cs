/*
 * Wraps two request and reply pairs for the fruit feature. Socket callbacks registered in the
 * constructor turn successful replies into "Open_fruit" (carrying the status int) and "Eat_fruit"
 * notifications. Any other result shows the server message in an alert. Both requests are sent
 * with no fields.
 */
using UnityEngine;

/// <summary>
/// 1. EatFruitModel(吃果子)
/// </summary>
public class EatFruitModel : Model
{
	private SocketManager mSocketManager;

	public EatFruitModel()
	{
		mSocketManager = SocketManager.GetInstance();
		mSocketManager.RegisterCallback(24, 1,OpenFruitCallback, true);
		mSocketManager.RegisterCallback(24, 2,EatFruitCallback, true);
	}

	private void OpenFruitCallback(ASObject response, ASObject request)
	{
		ActionResult ar=ObjectHelper.Get<ActionResult>(response["actionResult"]);
		if(ar.result == 1)
		{
			// The status is passed on unchanged; the controller treats 1 as fruit available and 0
			// or 2 as not yet available.
			int status=(int)(response["status"]);
			NotifyAnObserver("Open_fruit", status);
		}
		else
		{
			Alert.Show(ar.msg, string.Empty, 1, null, null);
		}
	}

	public void DoOpenFruit()
	{
		ASObject request=new ASObject();

		mSocketManager.PushMessage(24,1,request);
	}

	private void EatFruitCallback(ASObject response, ASObject request)
	{
		// Unlike the open reply, the result fields are read from the whole response rather than
		// from an "actionResult" entry.
		ActionResult ar=ObjectHelper.Get<ActionResult>(response);
		if(ar.result == 1)
		{
            NotifyAnObserver("Eat_fruit", null);
			LabelAlert.Show("Congratulations. You obtained50 Vit",null);
		}
		else
		{
			Alert.Show(ar.msg, string.Empty, 1, null, null);
		}
	}
		
	public void DoEatFruit()
	{
		ASObject request=new ASObject();
		
		mSocketManager.PushMessage(24, 2, request);

	}

}
