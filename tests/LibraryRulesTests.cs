/*
 * Tests the EduUtils building blocks without a scene. Randomizer must draw each number once per
 * round, and SemiRandom must never repeat a number. GridRep finds neighbours, and GridPoint
 * compares by value. The keyboard maps one key onto another. ObjectSequence shows one child at a
 * time. Mouse clicks need a press and a release on the same object. Engine.Reset runs before each
 * test, and the mouse tests build their own camera and colliders.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class LibraryRulesTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this constructor resets the engine before every
    /// test.
    /// </summary>
    public LibraryRulesTests()
    {
        Engine.Reset();
    }

    static int[] Draw(Randomizer r, int count)
    {
        // Makes count calls of getRandom(false) and collects the results in order.
        return Enumerable.Range(0, count).Select(_ => r.getRandom(false)).ToArray();
    }

    [Fact]
    public void RandomizerDrawsEachNumberOnceARound()
    {
        Randomizer r = new Randomizer(3, 6, false);
        // Bounds 3 and 6 are both drawn, so a round has four numbers. Sorting checks that each one
        // appears once, whatever the order.
        Assert.Equal(new[] { 3, 4, 5, 6 }, Draw(r, 4).OrderBy(n => n));
        Assert.False(r.randomRule.hasNumbersLeft());
        // Once the round is used up, getRandom(false) returns -1 instead of a number.
        Assert.Equal(-1, r.getRandom(false));

        r.randomRule.Reset();
        Assert.Equal(new[] { 3, 4, 5, 6 }, Draw(r, 4).OrderBy(n => n));

        // With the round used up, the call without an argument still returns a number in 3..6 and
        // leaves numbers to draw, so it starts a new round by itself.
        Assert.InRange(r.getRandom(), 3, 6);
        Assert.True(r.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void RandomizerOverAnArrayDrawsItsIndexes()
    {
        Randomizer r = new Randomizer(new GameObject[4], false);
        // An array of four gives the indexes 0..3. The null elements do not matter.
        Assert.Equal(new[] { 0, 1, 2, 3 }, Draw(r, 4).OrderBy(n => n));
    }

    [Fact]
    public void SemiRandomNeverRepeatsTheLastNumberAcrossRounds()
    {
        // With only 1 and 2 to draw, never repeating forces strict alternation. Forty draws cross
        // many round boundaries, where a repeat could otherwise happen.
        Randomizer r = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, 2);
        int last = r.getRandom();
        for (int i = 0; i < 40; i++)
        {
            int next = r.getRandom();
            Assert.NotEqual(last, next);
            last = next;
        }
    }

    static GameObjectArray Row(params GameObject[] cells)
    {
        // The row has exactly as many elements as cells, and the cells are copied in order.
        GameObjectArray row = new GameObjectArray(cells.Length);
        cells.CopyTo(row.elements, 0);
        return row;
    }

    [Fact]
    public void GridNeighboursStopAtEdgesAndEmptyCells()
    {
        GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
        GridRep grid = new GameObject("grid").AddComponent<GridRep>();
        // The grid is two by two, with a and b in the top row and c and an empty cell below.
        grid.rows = new[] { Row(a, b), Row(c, null) };

        Assert.Same(b, grid.getToRight(a));
        Assert.Same(c, grid.getBelow(a));
        Assert.Same(a, grid.getAbove(c));
        Assert.Same(a, grid.getToLeft(b));
        Assert.False(grid.hasAbove(a) || grid.hasToLeft(a) || grid.hasToRight(b) || grid.hasBelow(c));
        // The cell below b is empty and the cell right of c is empty. An empty cell counts as no
        // neighbour, just like an edge.
        Assert.False(grid.hasBelow(b));
        Assert.False(grid.hasToRight(c));
        Assert.Null(grid.getAbove(null));
        // ToArray reads the grid row by row and keeps the empty cell as null.
        Assert.Equal(new[] { a, b, c, null }, grid.ToArray());
    }

    [Fact]
    public void GridPointsAreEqualByValue()
    {
        List<GridPoint> points = new List<GridPoint> { new GridPoint(1, 2) };
        // Contains uses Equals, so a new GridPoint with the same values is found and one with
        // swapped values is not.
        Assert.Contains(new GridPoint(1, 2), points);
        Assert.DoesNotContain(new GridPoint(2, 1), points);
    }

    static void Key(KeyCode key, bool pressed)
    {
        // The key state is set and then one frame is stepped, so the keyboard system sees the
        // change.
        Input.SetKey(key, pressed);
        Engine.Step();
    }

    [Fact]
    public void KeyboardMapsCountAsTheirTargetKey()
    {
        KeyboardEventSystem keyboard = KeyboardEventSystem.getInstance();
        // Space and LeftArrow are the keys that raise events. P is mapped onto Space.
        keyboard.addKey(KeyCode.Space, KeyCode.LeftArrow);
        keyboard.addMap(KeyCode.P, KeyCode.Space);
        List<string> seen = new List<string>();
        keyboard.KeyBoardEvent += (type, key) => seen.Add(type + " " + key);

        Key(KeyCode.P, true);
        Assert.True(keyboard.isPressed(KeyCode.Space));
        Assert.False(keyboard.isPressed(KeyCode.LeftArrow));
        Key(KeyCode.P, false);
        Assert.False(keyboard.isPressed(KeyCode.Space));
        Key(KeyCode.LeftArrow, true);
        // Events name the target key, never P. LeftArrow raises its own event even though nothing
        // maps onto it.
        Assert.Equal(new[] { "KeyDown Space", "KeyUp Space", "KeyDown LeftArrow" }, seen);

        KeyboardEventSystem.reset();
        // After reset, getInstance must build a new instance.
        Assert.NotSame(keyboard, KeyboardEventSystem.getInstance());
    }

    static ObjectSequence Sequence(bool active)
    {
        GameObject go = new GameObject("sequence");
        // Active state is set before the component is added. An inactive object delays the
        // component's Awake until it becomes active.
        go.SetActive(active);
        for (int i = 0; i < 3; i++)
            new GameObject("child" + i).transform.SetParent(go.transform);
        return go.AddComponent<ObjectSequence>();
    }

    static bool[] Shown(ObjectSequence sequence)
    {
        return sequence.children.Select(c => c.activeSelf).ToArray();
    }

    [Fact]
    public void ObjectSequenceShowsOnlyTheCurrentChild()
    {
        ObjectSequence sequence = Sequence(true);
        // When no index has been set, the first child is shown.
        Assert.Equal(new[] { true, false, false }, Shown(sequence));
        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { false, false, true }, Shown(sequence));
        Assert.Same(sequence.transform.GetChild(2).gameObject, sequence.CurrentChild);
    }

    [Fact]
    public void ObjectSequenceKeepsAnIndexSetBeforeItsAwake()
    {
        ObjectSequence prefab = Sequence(false);
        // The index is set on the inactive object before Awake. Both copies must keep that index
        // through Instantiate and activation, unless it is changed before activation, as it is for
        // the second copy.
        prefab.setCurrentChildIndex(1);
        ObjectSequence copied = Object.Instantiate(prefab);
        ObjectSequence changed = Object.Instantiate(prefab);
        changed.setCurrentChildIndex(2);
        copied.gameObject.SetActive(true);
        changed.gameObject.SetActive(true);

        Assert.Equal(new[] { false, true, false }, Shown(copied));
        Assert.Same(copied.transform.GetChild(1).gameObject, copied.CurrentChild);
        Assert.Equal(new[] { false, false, true }, Shown(changed));
    }

    static GameObject Clickable(string name, float x, List<string> seen)
    {
        // Builds an object at (x, 0) with a box collider, which records each mouse event as "name
        // type" in seen.
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => seen.Add(target.name + " " + type);
        return go;
    }

    static void Point(float x)
    {
        // Converts a world point on the x axis to screen coordinates through Camera.main. This is
        // why each mouse test creates a camera first.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0, 0));
        Engine.Step();
    }

    static void Button(bool pressed)
    {
        Input.SetMouseButton(0, pressed);
        Engine.Step();
    }

    [Fact]
    public void ClickNeedsPressAndReleaseOnTheSameObject()
    {
        new GameObject("camera").AddComponent<Camera>();
        List<string> seen = new List<string>();
        GameObject a = Clickable("a", 0, seen);
        Clickable("b", 3, seen);
        a.AddComponent<ObjectSequence>();
        ObjectSequence relayed = null;
        // SequenceMouseEvent relays events with the ObjectSequence on the same object as the
        // target.
        a.AddComponent<SequenceMouseEvent>().MouseEvent += (target, type) => relayed = target;

        // The first press and release on a is a click. The second press is on a but the release is
        // on b, so it must give nothing.
        Point(0);
        Button(true);
        Button(false);
        Button(true);
        Point(3);
        Button(false);
        Assert.Equal(new[] { "a CLICK" }, seen);
        Assert.Same(a.GetComponent<ObjectSequence>(), relayed);
    }

    [Fact]
    public void EnterComesOnlyWithMoveCapture()
    {
        new GameObject("camera").AddComponent<Camera>();
        List<string> seen = new List<string>();
        Clickable("a", 0, seen);
        Clickable("b", 3, seen);

        Point(0);
        Point(3);
        Assert.Empty(seen);

        // Entering is reported only with move capture on. From 0, 0, 3, 6, 3: staying on a gives
        // one ENTER, moving to b gives one, empty space at 6 gives none, and coming back to b
        // gives another.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        Point(0);
        Point(0);
        Point(3);
        Point(6);
        Point(3);
        Assert.Equal(new[] { "a ENTER", "b ENTER", "b ENTER" }, seen);
    }
}
