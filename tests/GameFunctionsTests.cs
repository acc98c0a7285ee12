/*
 * Checks the shared helpers: NextGaussianRange stays within [0.25, 2) over a thousand draws,
 * Clampf pins values to its bounds, GetPeopleWayPoints gives the People_points children in scene
 * order, and ShuffleList keeps the same items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameFunctionsTests
{
    // Job 22: the helpers keep their ranges, order and items.
    [Fact]
    public void Helpers_keep_ranges_order_and_items()
    {
        for (int i = 0; i < 1000; i++)
        {
            float v = GameFunctions.NextGaussianRange(0.25f, 2f);
            Assert.True(v >= 0.25f && v < 2f, v.ToString());
        }
        Assert.Equal(1f, GameFunctions.Clampf(-3, 1, 5));
        Assert.Equal(5f, GameFunctions.Clampf(9, 1, 5));
        Assert.Equal(3f, GameFunctions.Clampf(3, 1, 5));

        Play.Load(3);
        Transform root = GameObject.Find("People_points").transform;
        List<Transform> children = GameController.Instance.GetPeopleWayPoints();
        Assert.Equal(Enumerable.Range(0, root.childCount).Select(root.GetChild), children);

        GameFunctions.ShuffleList(children);
        // Sorting both sides by name compares the items as a set, since the shuffled order is
        // random.
        Assert.Equal(root.Cast<Transform>().OrderBy(t => t.name), children.OrderBy(t => t.name));
    }
}
