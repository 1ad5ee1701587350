<%@ Page Language="C#" %>
<%@ Register Assembly="OComboSelector" Namespace="OComboSelector" TagPrefix="oc" %>
<script runat="server">
void Page_Load(object sender, EventArgs e)
{
    var rows = new System.Data.DataTable();
    foreach (string column in new[] { "ID", "ParentID", "Name", "Code" }) rows.Columns.Add(column);
    rows.Rows.Add("1", null, "Europe", "eu");
    rows.Rows.Add("2", "1", "France", "fr");
    rows.Rows.Add("3", "2", "Paris", "par");
    rows.Rows.Add("4", null, "Asia", "as");
    rows.Rows.Add("5", "4", "Japan", "jp");
    Selector.DataSource = rows;
    Selector.DataBind();
    if (!IsPostBack) Selector.SelectedValue = "par";
    Result.Text = string.Format("SelectedValue={0} SelectedText={1} ComboSelectedValue={2}",
        Selector.SelectedValue, Selector.SelectedText, Selector.ComboSelectedValue);
}
</script>
<html>
<head>
<style>.selected { font-weight: bold }</style>
<script>
function _nodeClicking(node) {
    var box = document.getElementsByName('InternalComboBox')[0];
    box.value = node.textContent;
    box.nextSibling.value = node.getAttribute('data-value');
    box.onchange();
}
function _onClientDropDownOpenedHandler(box) {
    var node = box.parentNode.querySelector('.selected');
    if (node) node.scrollIntoView();
}
</script>
</head>
<body>
<form runat="server">
<oc:ServerControl1 ID="Selector" runat="server" EmptyMessage="Pick a place" AutoPostBack="true" Width="300px"
    DataFieldID="ID" DataFieldParentID="ParentID" DataTextField="Name" DataValueField="Code" />
<asp:Label ID="Result" runat="server" />
</form>
</body>
</html>
