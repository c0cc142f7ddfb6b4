/*
 * Builds each panel in the Layouts table as a full-screen UI root carrying that panel type. It
 * then walks every layout path segment by segment, reusing a segment that already exists as a
 * direct child and otherwise creating a UI node. Wire adds what names alone cannot produce, and
 * only after that does Placeholders.Fill link the panel's remaining empty fields to nodes of the
 * same name. The finished panel is written into each public ResRefMgr field whose type is exactly
 * the panel type.
 */
using System;
using System.Collections.Generic;
using RENLAVO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel prefabs of ResRefMgr: UI objects with the concrete panel on the root. Each layout
/// lists the nodes by path; a node named after a field becomes that field when filled, so what a
/// panel shows and hides together sits under one node, and `click NAME` finds the buttons. A name
/// marked '#' covers the whole screen.
/// </summary>
public static partial class Prefabs
{
    /// <summary>
    /// Keys must derive from BasePanel, since BuildPanels casts the added component to it; paths
    /// that share a prefix share those nodes.
    /// </summary>
    static readonly Dictionary<Type, string[]> Layouts = new Dictionary<Type, string[]>
    {
        {
            typeof(MaskPanel), new[] { "#button" }
        },
        {
            typeof(HomePanel), new[]
            {
                "#mask", "#maskButton",
                "TitlePosNode/TitleRect/titleImage",
                "EnergyPosNode/EnergyRect/energyText", "EnergyPosNode/EnergyRect/energyTimerText",
                "CoinPosNode/CoinRect/coinText", "CoinPosNode/CoinRect/coinPoint",
                "SettingButtonPosNode/SettingButtonRect/settingButton",
                "lvl/LvlPosNode/LvlRect/pre", "lvl/LvlPosNode/LvlRect/cur", "lvl/LvlPosNode/LvlRect/next",
                "gameLvlNodePos",
                "Get4HourCoinButtonPosNode/Get4HourCoinButtonRect/Get4HourButton",
                "Get4HourCoinButtonPosNode/Get4HourCoinButtonRect/fourHourCir",
                "Get4HourCoinButtonPosNode/Get4HourCoinButtonRect/fourHourFill",
                "Get4HourCoinButtonPosNode/Get4HourCoinButtonRect/fourHourText",
                "Get4HourCoinButtonPosNode/Get4HourCoinButtonRect/getFourImage",
                "TouchTipPosNode/TouchTipRect/startTipImage",
                "WeaponButtonPosNode/WeaponButtonRect/weaponButton",
                "WeaponButtonPosNode/WeaponButtonRect/weaponUpdateTip",
                "CoinButtonPosNode/CoinButtonRect/coinButton",
                "CoinButtonPosNode/CoinButtonRect/coinUpdateTip",
                "progressBar/barFill", "progressBar/remain", "progressBar/remainText",
                "progressBar/gameCoinText", "progressBar/gameCoinAddress",
                "precent100/percentComplete", "energyAdd5", "uiBuffAddress",
                "redWarn", "alotOfFish", "bigFish",
                "RewardPosNode/rewardImage",
                "RewardPosNode/bottom1/oneTimeButton", "RewardPosNode/bottom1/rewardCoinText",
                "RewardPosNode/bottom2/threeTimeButton", "RewardPosNode/bottom2/rewardCoin3Text",
                "RewardPosNode/ShareButton",
                "LuckyAwardPosNode/luckyAwardTitle", "LuckyAwardPosNode/luckyBar", "LuckyAwardPosNode/luckyButton",
                "weaponGameobject", "coinGameobject",
                "#PopNode",
            }
        },
        {
            typeof(WeaponPanel), new[]
            {
                "ddPageView/normal", "ddPageView/laser", "ddPageView/suck",
                "leftButton", "rightButton", "closeButton",
                "updateSS/ssCanvasGroup/ssName", "updateSS/ssCanvasGroup/ssLvl", "updateSS/ssCanvasGroup/ssValue",
                "updateSS/ssCanvasGroup/ssNeedCoinText", "updateSS/ssCanvasGroup/ssButton", "updateSS/ssCanvasGroup/ssBtTransform",
                "updateFire/fireCanvasGroup/fireName", "updateFire/fireCanvasGroup/fireLvl", "updateFire/fireCanvasGroup/fireValue",
                "updateFire/fireCanvasGroup/fireNeedCoinText", "updateFire/fireCanvasGroup/fireButton",
                "updateFire/fireCanvasGroup/firepowerBtTransform",
                "unlockGameobject/unlockImage", "unlockGameobject/unlockText", "unlockGameobject/priceText",
                "unlockGameobject/unlockButton",
            }
        },
        {
            typeof(UpdateCoinPanel), new[]
            {
                "coinValue/coinValueCanvasGroup/coinValueName", "coinValue/coinValueCanvasGroup/coinValueLvl",
                "coinValue/coinValueCanvasGroup/coinValueValue", "coinValue/coinValueCanvasGroup/coinValueNeedCoinText",
                "coinValue/coinValueCanvasGroup/coinValueButton", "coinValue/coinValueCanvasGroup/coinValueBt",
                "dailyIncome/dailyIncomeCanvasGroup/dailyIncomeName", "dailyIncome/dailyIncomeCanvasGroup/dailyIncomeLvl",
                "dailyIncome/dailyIncomeCanvasGroup/dailyIncomeValue", "dailyIncome/dailyIncomeCanvasGroup/dailyIncomeNeedCoinText",
                "dailyIncome/dailyIncomeCanvasGroup/dailyIncomButton", "dailyIncome/dailyIncomeCanvasGroup/dailyIncomeBt",
            }
        },
        {
            typeof(Get4HourPanel), new[]
            {
                "#mask", "#maskButton",
                "root/dailyReceiveImage", "root/text", "root/clickImage", "root/oneTimeButton", "root/threeTimeButton",
            }
        },
        {
            typeof(SettingPanel), new[]
            {
                "#mask", "#maskButton",
                "node/musicButton", "node/musicBan", "node/shockButton", "node/shockBan", "node/ButtonCnEn",
            }
        },
        {
            typeof(EnergyPanel), new[] { "#mask", "#maskButton", "root/title", "root/energyButton" }
        },
        {
            typeof(RelivePanel), new[] { "#mask", "reliveCirRect/cir", "reliveCirRect/text", "reliveButtonRect/reliveButton" }
        },
        {
            typeof(LuckyPanel), new[]
            {
                "#mask", "title/imageTitle", "imageRoot/turntable", "imageRoot/run", "button", "closeButotn",
            }
        },
    };

    /// <summary>Builds every panel and puts it in the ResRefMgr field of its type.</summary>
    static void BuildPanels(ResRefMgr res)
    {
        foreach (KeyValuePair<Type, string[]> layout in Layouts)
        {
            // The panel root has no parent and is sized to the whole screen.
            GameObject root = UI(layout.Key.Name, null, Scenes.ScreenWidth, Scenes.ScreenHeight);
            BasePanel panel = (BasePanel)root.AddComponent(layout.Key);
            foreach (string path in layout.Value)
            {
                Transform parent = root.transform;
                // With "CoinPosNode/CoinRect/coinText" already built,
                // "CoinPosNode/CoinRect/coinPoint" finds CoinPosNode and CoinRect under their
                // parents and adds only coinPoint.
                foreach (string part in path.Split('/'))
                {
                    // The '#' mark applies to its own segment only; the other segments of the path
                    // get the default 100 by 100 size.
                    bool full = part.StartsWith("#");
                    string name = part.TrimStart('#');
                    Transform node = Placeholders.FindNamed(parent, name);
                    // FindNamed searches the whole subtree and may return the parent itself, so a
                    // match counts only as a direct child of the current parent; otherwise a node
                    // is made there, letting one name, such as text, sit under different parents.
                    if (node == null || node.parent != parent)
                    {
                        node = UI(name, parent, full ? Scenes.ScreenWidth : 100, full ? Scenes.ScreenHeight : 100).transform;
                    }
                    parent = node;
                }
            }
            // Wire runs before Fill, so the fields it sets are left as they are, and the
            // components it adds are reused when Fill reaches their nodes by name.
            Wire(panel);
            // No parts parent is given, so new parts of the panel go under the panel root itself.
            Placeholders.Fill(root);
            foreach (System.Reflection.FieldInfo field in typeof(ResRefMgr).GetFields())
            {
                // The match uses exact type equality, so a field declared as BasePanel is not
                // matched; a panel with no matching field is built but stored nowhere.
                if (field.FieldType == layout.Key)
                {
                    field.SetValue(res, panel);
                }
            }
        }
    }

    /// <summary>
    /// A Text on the layout node `field`, renamed so that `show` tells it apart from other texts
    /// called plainly "text".
    /// </summary>
    static Text Label(GameObject root, string field, string name)
    {
        // The layout must contain a node with this name; FindNamed returns null otherwise and the
        // rename throws.
        Transform node = Placeholders.FindNamed(root.transform, field);
        // After the rename, later lookups for the plain name no longer reach this node; the field
        // assigned from the returned Text is already set, so Fill skips it.
        node.name = name;
        return node.gameObject.AddComponent<Text>();
    }

    /// <summary>What the layouts cannot say by name: canvas groups on the roots, the weapon pages, renamed texts.</summary>
    static void Wire(BasePanel panel)
    {
        GameObject root = panel.gameObject;
        if (panel is HomePanel)
        {
            HomePanel home = (HomePanel)panel;
            home.CanvasGroup = root.AddComponent<CanvasGroup>();
            // This CanvasGroup is not assigned here; a CanvasGroup field that Fill resolves to the
            // progressBar node gets it, since As reuses a component the node already has.
            Placeholders.FindNamed(root.transform, "progressBar").gameObject.AddComponent<CanvasGroup>();
        }
        else if (panel is MaskPanel)
        {
            ((MaskPanel)panel).canvasGroup = root.AddComponent<CanvasGroup>();
        }
        else if (panel is WeaponPanel)
        {
            WeaponPanel weapon = (WeaponPanel)panel;
            weapon.canvasGroup = root.AddComponent<CanvasGroup>();
            Transform view = Placeholders.FindNamed(root.transform, "ddPageView");
            DDPageView pages = view.gameObject.AddComponent<DDPageView>();
            // The pages are the layout nodes under ddPageView, in the order normal, laser, suck.
            pages.pages = new[]
            {
                Placeholders.FindNamed(view, "normal").gameObject,
                Placeholders.FindNamed(view, "laser").gameObject,
                Placeholders.FindNamed(view, "suck").gameObject,
            };
            weapon.ddPageView = pages;
        }
        else if (panel is UpdateCoinPanel)
        {
            ((UpdateCoinPanel)panel).canvasGroup = root.AddComponent<CanvasGroup>();
        }
        else if (panel is Get4HourPanel)
        {
            Get4HourPanel get4Hour = (Get4HourPanel)panel;
            // The search starts at the panel root, which is named after the panel type, so it
            // reaches the layout node called root.
            get4Hour.rootCanvasGroup = Placeholders.FindNamed(root.transform, "root").gameObject.AddComponent<CanvasGroup>();
            get4Hour.text = Label(root, "text", "poolCoinText");
        }
        else if (panel is RelivePanel)
        {
            ((RelivePanel)panel).text = Label(root, "text", "countdownText");
        }
    }
}
