using UnityEngine;

/// <summary>
/// Rats walk like the enemies. SwitchDirectionOnWall finds this component under both lookups, and
/// the pending switch makes the second call do nothing.
/// </summary>
public class RatMovementScript : EnemyMovementScript {
}
