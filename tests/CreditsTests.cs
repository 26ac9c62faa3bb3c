/*
 * Builds a credits roll from four entry kinds, then checks where each entry sits, what it shows
 * and where the scroll target ends up. A helper gives each heading type a prefab that carries the
 * component its entries draw with. When the Credits component is activated, it places one child
 * per entry under its parent, and the test reads those children back in order. The engine is reset
 * before and after the test so that its objects do not reach other tests.
 */
using UnityEngine;
using Xunit;

public class CreditsTests
{
    /// <summary>
    /// Makes a heading whose prefab is named after its type and holds a_Component, with a_Space as
    /// the gap left above each entry of that type.
    /// </summary>
    static CreditsHeadingData Heading(CreditsHeadingType a_Type, float a_Space, System.Type a_Component)
    {
        GameObject prefab = Engine.CreatePrefab(a_Type.ToString());
        prefab.AddComponent(a_Component);
        return new CreditsHeadingData() { m_Type = a_Type, m_Prefab = prefab, m_SpaceAboveHeading = a_Space };
    }

    [Fact]
    public void EntriesStackDownwardAndTheScrollTargetClearsTheLast()
    {
        Engine.Reset();
        GameObject root = new GameObject("Credits");
        // Kept inactive while its fields and lists are filled, so activation at the end sees the
        // finished setup.
        root.SetActive(false);
        Credits credits = root.AddComponent<Credits>();
        credits.m_Parent = Assets.Child(root, "Entries").transform;
        credits.m_Parent.position = new Vector3(0f, -2f, 0f);
        credits.m_Target = Assets.Child(root, "ScrollTarget").transform;
        credits.m_Headings.Add(Heading(CreditsHeadingType.Title, 1f, typeof(TextMesh)));
        credits.m_Headings.Add(Heading(CreditsHeadingType.Text, 0.5f, typeof(TextMesh)));
        credits.m_Headings.Add(Heading(CreditsHeadingType.Details, 0.25f, typeof(TextMesh)));
        credits.m_Headings[2].m_Prefab.GetComponent<TextMesh>().characterSize = 0.5f;
        credits.m_Headings.Add(Heading(CreditsHeadingType.Image, 2f, typeof(SpriteRenderer)));
        Sprite logo = new Sprite();
        credits.m_Entries.Add(new CreditsEntry() { m_Type = CreditsHeadingType.Title, m_PlainText = new TextAsset("Credits") });
        // Windows and plain line breaks both split the list, as the joined text asserted below
        // shows.
        credits.m_Entries.Add(new CreditsEntry() { m_Type = CreditsHeadingType.Text, m_PlainText = new TextAsset("Ann\r\nBob\nCy"), m_AssembleTextList = true });
        credits.m_Entries.Add(new CreditsEntry() { m_Type = CreditsHeadingType.Details, m_PlainText = new TextAsset("Made with great care"), m_Wrap = true });
        credits.m_Entries.Add(new CreditsEntry() { m_Type = CreditsHeadingType.Image, m_Sprite = logo });
        root.SetActive(true);
        Engine.Frame();

        // Each entry sits below the last by its heading's space; the wrapped details (two lines
        // of 0.8) add their height, the blank image none.
        Transform parent = credits.m_Parent;
        Assert.Equal(4, parent.childCount);
        // These are running sums of the gaps: 1 for the title, 0.5 more for the text and 0.25 more
        // for the details. The image then adds 1.6 of wrapped details plus its own 2, giving 5.35.
        float[] heights = { -1f, -1.5f, -1.75f, -5.35f };
        for (int i = 0; i < heights.Length; i++)
        {
            Assert.Equal(heights[i], parent.GetChild(i).localPosition.y, 4);
        }
        Assert.Equal("Credits", parent.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Equal("Ann  ·  Bob  ·  Cy", parent.GetChild(1).GetComponent<TextMesh>().text);
        Assert.Equal("Made with\ngreat care", parent.GetChild(2).GetComponent<TextMesh>().text);
        Assert.Same(logo, parent.GetChild(3).GetComponent<SpriteRenderer>().sprite);
        // The target is as far above the entries as they reach, plus the scroll extra.
        Assert.Equal(-2f + 5.35f + 3.8f, credits.m_Target.position.y, 4);
        Engine.Reset();
    }
}
