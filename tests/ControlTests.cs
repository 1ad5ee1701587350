/*
 * Tests ServerControl1 against a seven-row self-referencing table: selecting by value or by text
 * finds the right node, rendering opens only the selected node's ancestors, and an unknown value
 * or text leaves both selection and markup as they were.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using OComboSelector;
using Xunit;

public class ControlTests
{
    /// <summary>
    /// Children come before their parents here (Leaf before Second, Second before Top), which works
    /// because parents are resolved after all rows are read. The roots are First, Top and
    /// Other(v6). First holds Other(v4), Top holds Second, which holds Leaf, and Other(v6) holds
    /// Last.
    /// </summary>
    private static ServerControl1 Bound()
    {
        var rows = new DataTable();
        foreach (string column in new[] { "ID", "ParentID", "Name", "Code" }) rows.Columns.Add(column);
        rows.Rows.Add("3", "2", "Leaf", "v3");
        rows.Rows.Add("1", DBNull.Value, "First", "v1");
        rows.Rows.Add("4", "1", "Other", "v4");
        rows.Rows.Add("2", "5", "Second", "v2");
        rows.Rows.Add("5", DBNull.Value, "Top", "v5");
        rows.Rows.Add("6", DBNull.Value, "Other", "v6");
        rows.Rows.Add("7", "6", "Last", "v7");
        var control = new ServerControl1 { DataFieldID = "ID", DataFieldParentID = "ParentID", DataTextField = "Name", DataValueField = "Code", DataSource = rows };
        control.DataBind();
        return control;
    }

    private static string Html(Control control)
    {
        var text = new StringWriter();
        control.RenderControl(new HtmlTextWriter(text));
        // Strips the click handler from every node so the asserted markup stays short.
        return text.ToString().Replace(" onclick=\"_nodeClicking(this)\"", "");
    }

    [Fact]
    public void SelectingANestedValueOpensOnlyItsAncestors()
    {
        var control = Bound();
        Assert.Null(control.SelectedValue);
        Assert.Null(control.SelectedText);
        control.SelectedValue = "v3";
        Assert.Equal("Leaf", control.SelectedText);
        string html = Html(control);
        Assert.Contains("<details open><summary><span data-value=\"v5\">Top</span></summary><ul><li><details open><summary>"
            + "<span data-value=\"v2\">Second</span></summary><ul><li><span data-value=\"v3\" class=\"selected\">Leaf</span>", html);
        Assert.Contains("<details><summary><span data-value=\"v1\"", html);
    }

    [Fact]
    public void SelectingASharedTextTakesTheFirstNodeDepthFirst()
    {
        var control = Bound();
        // Both Other(v4) and the root Other(v6) match, but v4 is met first because it sits under
        // First, the first root.
        control.SelectedText = "Other";
        Assert.Equal("v4", control.SelectedValue);
    }

    [Fact]
    public void UnknownValueOrTextChangesNothing()
    {
        var control = Bound();
        control.SelectedValue = "v3";
        string html = Html(control);
        control.SelectedValue = "none";
        control.SelectedText = "none";
        Assert.Equal("v3", control.SelectedValue);
        Assert.Equal(html, Html(control));
    }
}
