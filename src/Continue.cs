/*
 * On click, unpauses time, shows the root Manage GUI, and hides its parent menu and the IAS
 * object.
 */
using UnityEngine;

public class Continue : MonoBehaviour {

	public GameObject ias;

	void Start () 
	{
		ias = IAS.Instance.gameObject;
	}
	
	void OnMouseDown () 
	{
		Time.timeScale = 1;
		transform.root.GetComponent<Manage>().gui.SetActive(true);
		transform.parent.gameObject.SetActive(false);
		ias.SetActive(false);
	}
}
