<%@ Page Language="C#" EnableViewState="false" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Utility" %>
<script runat="server">
    // Parts of the article are divided by the web.config key PagerSplit.
    const string Article = "<p>Utility is a helper library for Web Forms sites.</p>##"
        + "<p>The second part: a category tree is bound below.</p>##"
        + "<p>The third part ends the article.</p>";

    protected void Page_Load(object sender, EventArgs e)
    {
        string q = Request.QueryString["q"];
        ContentPager pager = new ContentPager();
        pager.DataPager("page", Article, "?q=" + Server.UrlEncode(q ?? ""));
        Content.Text = StringHelper.HighlightContent(pager.DisplayContent, q);
        Pages.Text = pager.Pager;

        DataTable categories = new DataTable();
        categories.Columns.Add("ID", typeof(int));
        categories.Columns.Add("ParentID", typeof(int));
        categories.Columns.Add("Name", typeof(string));
        categories.Rows.Add(1, 0, "Books");
        categories.Rows.Add(2, 1, "Novels");
        categories.Rows.Add(3, 1, "Poetry");
        categories.Rows.Add(4, 0, "Music");
        categories.Rows.Add(5, 4, "Jazz");
        Common.MakeTree(categories, "ParentID", "0", "ID", "Name", Categories, "", 0);

        Settings.DataSource = Utility.XML.Configuration.GetSettingsList("SiteSettings");
        Settings.DataBind();
    }
</script>
<html>
<head><title>Utility example</title></head>
<body>
<form runat="server">
    <div class="article"><asp:Literal ID="Content" runat="server" /></div>
    <div class="pager"><asp:Literal ID="Pages" runat="server" /></div>
    <asp:DropDownList ID="Categories" runat="server" />
    <ul>
    <asp:Repeater ID="Settings" runat="server">
        <ItemTemplate><li><%# Eval("Key") %> = <%# Eval("Value") %> (<%# Eval("Description") %>)</li></ItemTemplate>
    </asp:Repeater>
    </ul>
</form>
</body>
</html>
