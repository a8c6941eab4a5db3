// Scene 2 "Main": buildings, shop and the reward crates.
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Tunny;
using static Example.Builder;

namespace Example
{
    public static partial class MainScene
    {
        /// <summary>The tower and three upgradable buildings, each with its bonus text first (Build_View reads
        /// the first text under a building) and an "UpLevel" button: label, price, max-level label.</summary>
        static Build_View BuildBuildView(Transform canvas)
        {
            GameObject go = Panel("Build_View", canvas, "BuildTitle");
            Build_View view = Add<Build_View>(go);
            view.LeveUp_Prefab = MainPrefabs.LevelUp;
            view.Full = Blank("Full");
            // The tower gets no UpLevel button; the other three do.
            view.Tower = Building(go.transform, "Tower", "TowerName", false);
            view.WindMill = Building(go.transform, "WindMill", "WindMillName", true);
            view.Cat_Stone = Building(go.transform, "Cat_Stone", "CatStoneName", true);
            view.Battle_Flag = Building(go.transform, "Battle_Flag", "BattleFlagName", true);
            // Six sprites per building, e.g. WindMill0 to WindMill5.
            view.WindMill_img = Sprites("WindMill", 6);
            view.Cat_Stone_img = Sprites("Cat_Stone", 6);
            view.Battle_Flag_img = Sprites("Battle_Flag", 6);
            return view;
        }

        static GameObject Building(Transform parent, string name, string nameKey, bool upgrade)
        {
            GameObject go = Img(name, parent).gameObject;
            // Bonus must stay the first text under a building. Created after the name, it would be
            // the name that Build_View reads.
            Tmp("Bonus", go.transform);
            Tmp(nameKey, go.transform, nameKey, "VariableLa");
            if (upgrade)
            {
                Button up = Btn("UpLevel", go.transform);
                Tmp("LevelUp", up.transform, "LevelUp", "VariableLa");
                // The Cost text sits on a Price image inside UpLevel, so its path is
                // NAME/UpLevel/Price/Cost.
                Tmp("Cost", Img("Price", up.transform).transform);
                // The max-level label starts hidden beside the LevelUp label.
                Tmp("LevelMax", up.transform, "LevelMax", "VariableLa").gameObject.SetActive(false);
            }
            return go;
        }

        static Sprite[] Sprites(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            // Names run from name0 to name(count-1): Sprites("Cat_Stone", 6) gives Cat_Stone0 to
            // Cat_Stone5.
            for (int i = 0; i < count; i++) sprites[i] = Blank(name + i);
            return sprites;
        }

        /// <summary>Card, crate, energy, gold and cat coin shelves; an item of Text/Shop is a button under its
        /// shelf named by its Commodity, as Shop_View finds it.</summary>
        static Shop_View BuildShopView(Transform canvas)
        {
            GameObject go = Panel("Shop_View", canvas, "ShopTitle");
            Shop_View view = Add<Shop_View>(go);
            // Index 0 is gold coin, 1 cat coin, 2 NT.
            view.CastType = new[] { Blank("GoldCoin"), Blank("CatCoin"), Blank("NT") };
            view.Client_secret = Text("Text/Client_secret");
            view.Card = Go("CardShop", go.transform);
            // The crate shelf is stored in the field named Database.
            view.Database = Go("BoxShop", go.transform);
            view.Energy = Go("EnergyShop", go.transform);
            Tmp("EnergyTitle", view.Energy.transform, "EnergyTitle", "VariableLa");
            view.GoldCoin = Go("GoldShop", go.transform);
            Tmp("GoldCoinTitle", view.GoldCoin.transform, "GoldCoinTitle", "VariableLa");
            view.CatCoin = Go("CatCoinShop", go.transform);
            Tmp("CatCoinTitle", view.CatCoin.transform, "CatCoinTitle", "VariableLa");
            // Text/Shop must exist and hold a JSON array of objects carrying Type and Commodity; a
            // missing asset makes .text throw.
            foreach (JsonData item in JsonMapper.ToObject(Text("Text/Shop").text))
            {
                GameObject shelf;
                // Any Type other than Card, Box, Energy and GoldCoin lands on the cat coin shelf,
                // "CatCoin" as well as a misspelt type.
                switch ((string)item["Type"])
                {
                    case "Card": shelf = view.Card; break;
                    case "Box": shelf = view.Database; break;
                    case "Energy": shelf = view.Energy; break;
                    case "GoldCoin": shelf = view.GoldCoin; break;
                    default: shelf = view.CatCoin; break;
                }
                // The button takes the Commodity as its name, so two items with one Commodity give
                // two same-named buttons on a shelf.
                Button buy = Btn((string)item["Commodity"], shelf.transform);
                ShopChild child = Add<ShopChild>(buy.gameObject);
                child.Buy = buy;
                // Children are built in the order Item, Amount, Coin, Price.
                child.Item_img = Img("Item", buy.transform);
                child.Item_te = Tmp("Amount", buy.transform);
                child.Buy_img = Img("Coin", buy.transform);
                child.Buy_te = Tmp("Price", buy.transform);
            }
            return view;
        }

        /// <summary>Three crate slots (button, "Database" image, countdown, animator), the arrival animation
        /// "GetBase" that rests in "Finsh", and the opened crate's card.</summary>
        static FreeDatabase BuildFreeDatabase(Transform canvas)
        {
            // Unlike the panels, the crate area is built active.
            GameObject go = Go("FreeDatabase", canvas);
            FreeDatabase db = Add<FreeDatabase>(go);
            db.Group = Go("Crates", go.transform);
            for (int i = 1; i <= 3; i++)
            {
                // Each slot, Crate1 to Crate3, starts hidden and not interactable, with its
                // Animator disabled.
                Button slot = Btn("Crate" + i, db.Group.transform);
                slot.interactable = false;
                Img("Database", slot.transform);
                Tmp("Time", slot.transform);
                Add<Animator>(slot.gameObject).enabled = false;
                slot.gameObject.SetActive(false);
            }
            db.GetBase = Img("GetBase", go.transform).gameObject;
            // The arrival animator also starts disabled.
            Animator arrival = Add<Animator>(db.GetBase);
            arrival.enabled = false;
            Host.SetRestState(arrival, "Finsh");
            Button card = Btn("CrateCard", go.transform);
            Img("Card", card.transform);
            db.CardAnimator = Add<Animator>(card.gameObject);
            // Tapping the opened card hides it; it also starts hidden.
            card.onClick.AddPersistentListener(() => card.gameObject.SetActive(false));
            card.gameObject.SetActive(false);
            // Four crate kinds with three sprites each, e.g. Gold_base0 to Gold_base2.
            db.databaseSprite = new FreeDatabase.DatabaseSprite
            {
                Gold_base = Sprites("Gold_base", 3),
                Silver_base = Sprites("Silver_base", 3),
                Copper_base = Sprites("Copper_base", 3),
                Breakage_base = Sprites("Breakage_base", 3)
            };
            return db;
        }
    }
}
