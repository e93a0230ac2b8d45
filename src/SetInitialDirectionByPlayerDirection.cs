/*
 * Starts an enemy moving the way the object named Player faces. A positive X scale counts as
 * facing right, and anything else as left.
 */
using UnityEngine;

public class SetInitialDirectionByPlayerDirection : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject myPlayer = GameObject.Find("Player");
        if(myPlayer.transform.localScale.x > 0)
        {
            GetComponent<EnemyMovementScript>().SetMoveDirection(EnemyMovementScript.MoveState.Right);
        } else
        {
            GetComponent<EnemyMovementScript>().SetMoveDirection(EnemyMovementScript.MoveState.Left);
        }
	}
}
