// Scene 3 "Play": the battle. The field is two screens wide: the camera moves between x 0 and 12.8
// (CameraMoveControl with ScreenNum 1), the player's castle in the left screen, the enemy's in the
// right one, 17.8 apart. Each side is on its own layer (its soldiers take it over) and casts for the
// other's. The UI (PlaySceneUI.cs) holds the clock, the hand, the energy bar, the pause, speed and
// camera buttons and the result panel.
using UnityEngine;
using static Example.Builder;

namespace Example
{
    public static partial class PlayScene
    {
        /// <summary>The sides' layers: the player's soldiers and castle, the enemy's.</summary>
        public const int PlayerLayer = 8, EnemyLayer = 9;
        /// <summary>Where each side's castle stands and where its soldiers come out.</summary>
        public const float PlayerCastleX = -2.5f, EnemyCastleX = 15.3f, PlayerSpawnX = -1.5f, EnemySpawnX = 14.3f;

        public static void Build()
        {
            Add<DataControl>(Go("DataControl"));

            GameObject camera = Go("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            Add<Camera>(camera);
            // No gravity: only a drag's fling moves the body, and its drag slows the fling down.
            Rigidbody2D body = Add<Rigidbody2D>(camera);
            body.gravityScale = 0;
            body.drag = 3;
            CameraMoveControl cameraMove = Add<CameraMoveControl>(camera);
            cameraMove.ScreenNum = 1;

            BackgroundMoveControl background = Add<BackgroundMoveControl>(Go("Background"));
            background.BgImageArr = new[] { Sprite("Far", background.transform, 0, 1, 5), Sprite("Near", background.transform, 0, 0, 3) };

            GameMessage game = Add<GameMessage>(Go("GameMessage"));
            game.GameSpeed = 1;
            Add<ResultMessage>(Go("ResultMessage"));
            Add<SoldierGenerator>(Go("SoldierGenerator"));
            Add<SkillGenerator>(Go("SkillGenerator"));

            PlayerMessage player = Side("PlayerA", 0, PlayerLayer, EnemyLayer, PlayerCastleX, PlayerSpawnX);
            PlayerMessage enemy = Side("PlayerB", 1, EnemyLayer, PlayerLayer, EnemyCastleX, EnemySpawnX);
            Add<AIControl>(enemy.gameObject).Player_Message = enemy;
            game.PlayerA = player;
            game.PlayerB = enemy;

            BuildUI(game, cameraMove, player, enemy);
        }

        /// <summary>
        /// A side: PlayerMessage on the side's layer, its castle (collider, HP bar) and its three
        /// buildings (AdornmentControl, each with its level under it) on the hill behind it.
        /// </summary>
        static PlayerMessage Side(string name, int camp, int layer, int targetLayer, float castleX, float spawnX)
        {
            GameObject go = Go(name);
            go.layer = layer;
            PlayerMessage side = Add<PlayerMessage>(go);
            side.Camp = camp;
            side.TargetLayer = 1 << targetLayer;
            side.Pos = new Vector3(spawnX, 0, 0);

            GameObject castle = Go("Castle", go.transform);
            castle.layer = layer;
            castle.transform.position = new Vector3(castleX, -1, 0);
            Add<SpriteRenderer>(castle);
            Add<CircleCollider2D>(castle).radius = 1.5f;
            Add<Castle>(castle);
            BattlePrefabs.HPBar(castle.transform).transform.localPosition = new Vector3(0, 2.2f, 0);

            GameObject buildings = Go("Adornment", go.transform);
            buildings.transform.position = new Vector3(castleX, 1.5f, 1);
            for (int i = 0; i < 3; i++)
            {
                Transform building = Sprite("Building" + (i + 1), buildings.transform, (i - 1) * 1.2f, 0, 0);
                Add<TextMesh>(Go("Level", building)).transform.localPosition = new Vector3(0, -0.6f, 0);
            }
            Add<AdornmentControl>(buildings);
            return side;
        }

        /// <summary>A sprite object at a local place.</summary>
        static Transform Sprite(string name, Transform parent, float x, float y, float z)
        {
            GameObject go = Go(name, parent);
            go.transform.localPosition = new Vector3(x, y, z);
            Add<SpriteRenderer>(go);
            return go.transform;
        }
    }
}
