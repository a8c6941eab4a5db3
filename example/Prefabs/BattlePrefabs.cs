// The battle's prefabs, as the project's Resources folders hold them: the soldiers (Spine skeleton on a
// mesh; Soldier and its helpers are added by the code), the skill, the AI's card, the HP bar, the hit
// point, the shadow, the castle's coin and the building's boom.
using Spine.Unity;
using UnityEngine;
using static Example.Builder;

namespace Example
{
    public static class BattlePrefabs
    {
        /// <summary>The soldier prefabs of Data/AllCard.json (Ann is also ICard's fallback), with the
        /// height of each skeleton's mesh and the length of its attack.</summary>
        static readonly (string name, float height, float attack)[] Soldiers =
        {
            ("Ann", 1.0f, 1f), ("Mage", 1.2f, 1f), ("Spear", 1.3f, 1f), ("Ninja", 1.1f, 0.8f), ("Sword", 1.3f, 1f),
            ("Axe", 1.4f, 1f), ("Gunner", 1.2f, 0.8f), ("DragonKnight", 1.8f, 1.2f), ("Hammer", 1.6f, 1.2f),
        };

        public static void Register()
        {
            foreach (var s in Soldiers)
            {
                var soldier = s;
                Host.BuildPrefab("Soldier/" + soldier.name, () => Soldier(soldier.name, soldier.height, soldier.attack));
            }
            Host.BuildPrefab("Skill/WarCry", WarCry);
            Host.BuildPrefab("Card/CardPrefabs", () =>
            {
                GameObject card = Img("CardPrefabs", null).gameObject;
                Add<Card>(card);
                return card;
            });
            Host.BuildPrefab("HPBar/HPBar", () => HPBar(null).gameObject);
            Host.BuildPrefab("AttackPos/AtkPos", () => Add<AttackPos>(Go("AtkPos")).gameObject);
            Host.BuildPrefab("Shadow/Shadow", () => Add<SpriteRenderer>(Go("Shadow")).gameObject);
            Host.BuildPrefab("Coin/Coin", () =>
            {
                GameObject coin = Go("Coin");
                Add<SpriteRenderer>(coin);
                Add<CoinClass>(coin);
                return coin;
            });
            Host.BuildPrefab("Effect/Boom", () =>
            {
                GameObject boom = Go("Boom");
                Add<SpriteRenderer>(boom);
                Animator anim = Add<Animator>(boom);
                // The explosion is the animator's entry state.
                Host.SetRestState(anim, "Boom");
                Host.SetClipLength(anim, "Boom", 0.8f);
                Add<BoomEffect>(boom).Boom_Anim = anim;
                return boom;
            });
        }

        /// <summary>A skeleton starting on its looping Idle, with its Idle, Walk, Atk and Die lengths.</summary>
        static GameObject Soldier(string name, float height, float attack)
        {
            GameObject go = Go(name);
            MeshRenderer mesh = Add<MeshRenderer>(go);
            Host.SetBounds(mesh, new Bounds(new Vector3(0, height / 2, 0), new Vector3(height * 0.8f, height, 0.1f)));
            SkeletonAnimation skeleton = Add<SkeletonAnimation>(go);
            skeleton.AnimationName = "Idle";
            Host.SetAnimationLength(skeleton, "Idle", 1f);
            Host.SetAnimationLength(skeleton, "Walk", 1f);
            Host.SetAnimationLength(skeleton, "Atk", attack);
            Host.SetAnimationLength(skeleton, "Die", 0.8f);
            return go;
        }

        /// <summary>The buff skill: its hit point as a child, and particles that remove it when they end.</summary>
        static GameObject WarCry()
        {
            GameObject go = Go("WarCry");
            Add<Skill>(go);
            Host.SetDuration(Add<ParticleSystem>(go), 1.5f);
            Add<EffectOver>(go);
            Add<AttackPos>(Go("AtkPos", go.transform));
            return go;
        }

        /// <summary>The HP bar: child 0 is the bar (its x scale is full HP), then the numbers.</summary>
        public static HPDisplay HPBar(Transform parent)
        {
            GameObject go = Go("HPBar", parent);
            go.transform.localScale = new Vector3(0.1f, 0.1f, 1);
            GameObject bar = Go("Bar", go.transform);
            Add<SpriteRenderer>(bar);
            bar.transform.localScale = new Vector3(8, 1, 1);
            HPDisplay display = Add<HPDisplay>(go);
            display.HPText = Add<TextMesh>(Go("HPText", go.transform));
            return display;
        }
    }
}
