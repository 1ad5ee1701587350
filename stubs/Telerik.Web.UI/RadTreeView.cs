// Stands in for Telerik's commercial RadTreeView: only the members OComboSelector calls, as plain HTML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTreeNode
    {
        internal object Owner;
        public RadTreeNode() { Nodes = new RadTreeNodeCollection(this); }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Expanded { get; set; }
        public RadTreeNodeCollection Nodes { get; private set; }
        internal RadTreeView TreeView { get { return Owner as RadTreeView ?? ((RadTreeNode)Owner).TreeView; } }

        public bool Selected
        {
            get { return TreeView.SelectedNode == this; }
            set { if (value) TreeView.SelectedNode = this; else if (Selected) TreeView.SelectedNode = null; }
        }
    }

    public class RadTreeNodeCollection : IEnumerable
    {
        private readonly object _owner;
        private readonly List<RadTreeNode> _nodes = new List<RadTreeNode>();
        internal RadTreeNodeCollection(object owner) { _owner = owner; }
        public int Count { get { return _nodes.Count; } }
        public void Add(RadTreeNode node) { node.Owner = _owner; _nodes.Add(node); }
        public IEnumerator GetEnumerator() { return _nodes.GetEnumerator(); }
    }

    public class RadTreeView : WebControl
    {
        internal RadTreeNode SelectedNode;
        public RadTreeView() { Nodes = new RadTreeNodeCollection(this); }
        public RadTreeNodeCollection Nodes { get; private set; }
        public object DataSource { get; set; }
        public string DataFieldID { get; set; }
        public string DataFieldParentID { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public string OnClientNodeClicking { get; set; }

        /// <summary>Turns flat rows into nodes, each under the row whose ID is its parent ID, else at the root.</summary>
        public override void DataBind()
        {
            Nodes = new RadTreeNodeCollection(this);
            SelectedNode = null;
            var byId = new Dictionary<string, RadTreeNode>();
            var parentIds = new List<KeyValuePair<RadTreeNode, string>>();
            object source = DataSource is DataSet ? ((DataSet)DataSource).Tables[0] : DataSource;
            foreach (object row in source is IListSource ? ((IListSource)source).GetList() : (IEnumerable)source)
            {
                var node = new RadTreeNode { Text = Field(row, DataTextField), Value = Field(row, DataValueField) };
                byId[Field(row, DataFieldID)] = node;
                parentIds.Add(new KeyValuePair<RadTreeNode, string>(node, Field(row, DataFieldParentID)));
            }
            foreach (var pair in parentIds)
            {
                RadTreeNode parent;
                (byId.TryGetValue(pair.Value, out parent) ? parent.Nodes : Nodes).Add(pair.Key);
            }
        }

        private static string Field(object row, string field)
        {
            return Convert.ToString(DataBinder.GetPropertyValue(row, field));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, Nodes);
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection nodes)
        {
            writer.RenderBeginTag("ul");
            foreach (RadTreeNode node in nodes)
            {
                writer.RenderBeginTag("li");
                if (node.Nodes.Count > 0)
                {
                    if (node.Expanded)
                    {
                        writer.AddAttribute("open", "open");
                    }
                    writer.RenderBeginTag("details");
                    writer.RenderBeginTag("summary");
                }
                writer.AddAttribute("data-value", node.Value);
                writer.AddAttribute("onclick", OnClientNodeClicking + "(this)");
                if (node.Selected)
                {
                    writer.AddAttribute("class", "selected");
                }
                writer.RenderBeginTag("span");
                writer.WriteEncodedText(node.Text);
                writer.RenderEndTag();
                if (node.Nodes.Count > 0)
                {
                    writer.RenderEndTag();
                    RenderNodes(writer, node.Nodes);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
