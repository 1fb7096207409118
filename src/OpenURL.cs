/*
 * Clicking this object's Button opens the target URL with the system's default handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenURL : MonoBehaviour
{
	public string target;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Open();
		});
	}

	public void Open()
	{
		Application.OpenURL(target);
	}

}
