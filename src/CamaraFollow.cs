using UnityEngine;

public class CamaraFollow : MonoBehaviour {

	/// <summary>
	/// Followed in x and y; null leaves the camera where it is.
	/// </summary>
	public GameObject objectFollow;

	void LateUpdate(){
		if(objectFollow != null) {
			transform.position = new Vector3(objectFollow.transform.position.x, objectFollow.transform.position.y, transform.position.z);
		}
	}
}
