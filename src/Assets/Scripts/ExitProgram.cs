/*
 * Quits the running application; Unity ignores this call in the editor.
 */
using UnityEngine;

public class ExitProgram : MonoBehaviour {

	public void Quit(){
		Application.Quit();
	}
}
