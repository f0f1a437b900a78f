using UnityEngine;

// Tap button: Unity sends OnMouseDown to the tapped collider.
public class DialogButton : MonoBehaviour
{
	public event System.Action<GameObject> TouchDown_Click_Event;
	public int Tagging;

	public bool isTouchEnabled = true;
	public bool isDisabled;
	public bool isSelected;

	void OnMouseDown()
	{
		if (isTouchEnabled && TouchDown_Click_Event != null)
		{
			TouchDown_Click_Event(gameObject);
		}
	}

	public void SetActive(bool active)
	{
		isTouchEnabled = active;
	}

	// Locked look only; taps still arrive.
	public void SetDisable(bool disable)
	{
		isDisabled = disable;
		renderer.material.color = disable ? Color.grey : Color.white;
	}

	public void Normal()
	{
		isSelected = false;
	}

	public void Selected()
	{
		isSelected = true;
	}
}
