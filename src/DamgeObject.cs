/*
 * Deals damage to Soldier objects. setDamgeInfo picks the opposing layer and cast radius, then
 * Damge circle-casts at this object's position and calls Hurt with Atk on each Soldier found.
 */
using UnityEngine;
using Tunny;

public class DamgeObject : MonoBehaviour
{
    public LayerMask TargetLayer;

    public LayerMask PlayerLayer;
    public LayerMask EnemyLayer;
    public float Range;
    public int Atk;
    public CircleCollider2D DamgeCollider;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Damge()
    {
        RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, DamgeCollider.radius, Vector2.zero, 0, TargetLayer);
        foreach (RaycastHit2D each in hit)
        {
            if (each.collider.gameObject.GetComponent<Soldier>())
            {
                Soldier each_Soldier = each.collider.gameObject.GetComponent<Soldier>();
                each_Soldier.Hurt(Atk);
            }
            // A Range of exactly 0 makes this a single-hit attack: it returns after the first
            // collider, whether or not it was a Soldier, and the component stays enabled.
            if (Range == 0)
            {
                return;
            }
        }
        enabled = false;
        return;
    }

    public void Damge(Soldier Target, int _Damge)
    {
        Target.Hurt(_Damge);
    }

    public void setDamgeInfo(PlayerMessage _Player, float _Range, int _Atk)
    {
        // Camp 0 targets EnemyLayer; any other camp targets PlayerLayer.
        TargetLayer = (_Player.Camp == 0 ? EnemyLayer : PlayerLayer);
        // A Range of 0 or below still casts with radius 1, while the raw Range is kept so Damge
        // can test for 0.
        float _Range01 = _Range > 0 ? _Range : 1;
        Range = _Range;
        DamgeCollider.radius = _Range01;
        Atk = _Atk;
    }

}
