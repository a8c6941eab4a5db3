/*
 * Serves as the hit area of a unit or skill: a circle of radius AOERange around this transform
 * finds colliders on TargetLayer. It then either damages their Soldier or Castle components or
 * applies a skill buff. SetAttackPosInfo copies the numbers from the owner, and Damge or Buff read
 * them later, so the owner must call it again whenever its attack damage changes.
 */
using UnityEngine;

public class AttackPos : MonoBehaviour {

    public int Value;
    public bool AOE;
    public float AOERange;
    public LayerMask TargetLayer;
    

    public void Damge()
    {
        if (AOE)
        {
            // Every collider in the circle is hit, and a Soldier takes precedence over a Castle on
            // the same object.
            RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, AOERange, Vector2.up, 1f, TargetLayer);
            for (int a = 0; a < hit.Length; a++)
            {
                if (hit[a].collider.gameObject.GetComponent<Soldier>()!= null)
                {
                    hit[a].collider.gameObject.GetComponent<Soldier>().Hurt(Value);
                }
                else if(hit[a].collider.gameObject.GetComponent<Castle>() != null)
                {
                    hit[a].collider.gameObject.GetComponent<Castle>().Hurt(Value);
                }
            }
        }

        else
        {
            // Without AOE, only the single collider returned by CircleCast takes damage.
            RaycastHit2D hit = Physics2D.CircleCast(transform.position, AOERange, Vector2.up, 1f, TargetLayer);
            if (hit.collider != null)
            {
                if(hit.collider.gameObject.GetComponent<Soldier>()){
                    hit.collider.gameObject.GetComponent<Soldier>().Hurt(Value);
                }
                else if (hit.collider.gameObject.GetComponent<Castle>())
                {
                    hit.collider.gameObject.GetComponent<Castle>().Hurt(Value);
                }
            }
        }
    }

    public void Buff(Skill _skill){
        // A zero range on the skill means a whole-side buff, handed to the owning PlayerMessage
        // instead of a circle cast.
        if(_skill.AOERange != 0){
            
            if (AOE)
            {
                RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, AOERange, Vector2.up, 0f, TargetLayer);
                for (int a = 0; a < hit.Length; a++)
                {
                    print(hit[a].collider.gameObject.name);
                    hit[a].collider.gameObject.GetComponent<Soldier>().setBuff(_skill);
                }
            }

            else
            {
                RaycastHit2D hit = Physics2D.CircleCast(transform.position, AOERange, Vector2.up, 0f, TargetLayer);
                if (hit.collider != null)
                {
                    hit.collider.gameObject.GetComponent<Soldier>().setBuff(_skill);
                }
            }
        }
        else
        {
            _skill.GetPlayer_Message().setAllBuff(_skill);
        }
    }

    public void SetAttackPosInfo(Soldier _soldier){
        Value = _soldier.AD;
        AOE = _soldier.AOE;
        // With no AOERange, the radius is half the reach. Dist 2 gives radius 1 centred at local x
        // 1.1, covering local x 0.1 to 2.1 at height 0.5.
        AOERange = _soldier.AOERange == 0 ? _soldier.Dist / 2 : _soldier.AOERange;
        TargetLayer = _soldier.TargetLayer;
        transform.localPosition = _soldier.AOERange != 0 ? new Vector3(_soldier.Dist, 0.5f, 0) : new Vector3(_soldier.Dist / 2 + 0.1f, 0.5f, 0);
    }

    public void SetAttackPosInfo(Skill _skill){
        Value = _skill.Value;
        AOE = _skill.AOE;
        AOERange = _skill.AOERange;
        TargetLayer = _skill.TargetLayer;
        // This runs after the fields above are assigned, because Buff reads AOE, AOERange and
        // TargetLayer from this object.
        if(_skill.SkillType == 1){
            Buff(_skill);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 1f, 1f, 0.5f);
        Gizmos.DrawSphere(transform.position , AOERange);
    }
}
