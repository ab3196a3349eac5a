// The parts that no game screen calls, each as a caller would use it.
using System;
using System.Collections.Generic;
using Assets.Code.game.core;
using Assets.Code.util;
using UnityEngine;
using Xunit;

public class PartsTests {

    [Fact]
    public void a_decoration_is_lifted_onto_its_plank_in_one_of_three_variants_and_mirrored_at_random() {
        Game.toMenu();
        PlankDecorationsHandler decorations = new PlankDecorationsHandler();
        HashSet<int> orders = new HashSet<int>();
        HashSet<int> sides = new HashSet<int>();
        for (int n = 0; n < 60; n++) {
            GameObject flower = decorations.createObjectOfTypeAt(PLANK_DECORATION_TYPE.FLOWER, new Vector2(1, 50));
            decorations.fitOnPlank(flower);
            int order = flower.GetComponent<SpriteRenderer>().sortingOrder;
            float scale = order == 5 ? 0.8f : order == 29 ? 0.9f : 1f;
            float lift = 2 * GameMetaData.PART_SIZE + 0.38f * GameMetaData.PART_SIZE + (order == 5 ? 0.8f * GameMetaData.PART_SIZE : 0);
            Assert.Equal(scale, Math.Abs(flower.transform.localScale.x), 3);
            Assert.Equal(50 + lift, flower.transform.position.y, 3);
            orders.Add(order);
            sides.Add(Math.Sign(flower.transform.localScale.x));
            decorations.putAllInStorage();
        }
        Assert.Equal(new HashSet<int> { 5, 29, 30 }, orders);
        Assert.Equal(2, sides.Count);
        decorations.destroyAll();
    }

    [Fact]
    public void the_history_keeps_the_newest_items_up_to_its_size() {
        FixetSizeShiftingHistory<int> history = new FixetSizeShiftingHistory<int>(3);
        for (int n = 1; n <= 4; n++) {
            history.AddElement(n);
        }
        Assert.True(history.IsFull);
        Assert.Equal(new List<int> { 2, 3, 4 }, history.GetAllHistory());
        Assert.Equal(new[] { 4, 3 }, history.GetLast(2));
        Assert.Null(history.GetLast(4));
        Assert.Equal(3, history.GetPenultimate());
        history.ResetHistory();
        Assert.True(history.IsEmpty);
        FixetSizeShiftingHistory<int> least = new FixetSizeShiftingHistory<int>(0);
        least.AddElement(1);
        least.AddElement(2);
        Assert.Equal(new List<int> { 2 }, least.GetAllHistory());
    }

    [Fact]
    public void the_bar_caps_its_value_at_a_limit_that_stays_at_zero_or_above() {
        IntegerBar bar = new IntegerBar(8, 10);
        bar.setLimit(5);
        Assert.Equal(5, bar.getValue());
        bar.changeLimit(-10);
        Assert.Equal(0, bar.getLimit());
        bar.setValue(-3);
        Assert.Equal(-3, bar.getValue());
        Assert.True(bar.isBarEmpty());
        bar.changeValue(100);
        Assert.Equal(0, bar.getValue());
    }

    [Fact]
    public void the_top_list_strings_mark_the_new_place() {
        string saved = PlayerPrefs.GetString("top_score", "unavailable");
        string owner = PlayerPrefs.GetString("owner", "J. Snow");
        TopScore top = (TopScore)Activator.CreateInstance(typeof(TopScore), true);
        top.addInfo(top.getTop().Count > 0 ? top.getTop()[0].Value + 1 : 1, "Bob", 9);
        Assert.Equal("\n\n1. (new)", top.prepareTopListNumsInString());
        Assert.Equal("\n\nBob", top.prepareTopListNamesInString());
        Assert.Equal("\n\n" + top.getTop()[0].Value, top.prepareTopListValuesInString());
        top.resetLastRunPlace();
        Assert.Equal("\n\n1.", top.prepareTopListNumsInString());
        PlayerPrefs.SetString("top_score", saved);
        PlayerPrefs.SetString("owner", owner);
        PlayerPrefs.Save();
    }
}
