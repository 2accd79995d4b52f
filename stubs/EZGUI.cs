// Stand-in for the EZGUI controls the game uses: buttons that call a method of a script, a two-state
// toggle, a text and a panel manager. Nothing is drawn; the host's click command presses a button.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	/// <summary>Stand-in only: a press, which calls the method when the control is enabled.</summary>
	public virtual void Click()
	{
		if (controlIsEnabled)
			scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}

public class UIStateToggleBtn : UIButton
{
	public int StateNum;
	public void SetState(int state) { StateNum = state; }

	/// <summary>A press moves to the other state, then calls the method.</summary>
	public override void Click()
	{
		if (controlIsEnabled)
			SetState(1 - StateNum);
		base.Click();
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class UIPanelManager : MonoBehaviour
{
	/// <summary>Shows the named child panel and hides the others.</summary>
	public void BringIn(string panel)
	{
		foreach (Transform child in transform.m_Children.ToArray())
			child.gameObject.SetActiveRecursively(child.name == panel);
	}
}
