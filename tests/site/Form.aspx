<%@ Page Language="C#" %>
<script runat="server">
    // ?mode=insert or edit, then the TextBoxes' texts: fills them and inserts or updates.
    protected void Page_Load(object sender, EventArgs e)
    {
        bool insert = Request.QueryString["mode"] == "insert";
        Utility.FormUtilBase.GetDefaultValueItemInserting(Record);
        Utility.FormUtilBase.GetDefaultValueItemUpdating(Record);
        Record.ChangeMode(insert ? FormViewMode.Insert : FormViewMode.Edit);
        Record.DataBind();
        foreach (string name in new string[] { "Name", "Note", "Memo" })
            ((TextBox)Record.FindControl(name)).Text = Request.QueryString[name];
        if (insert) Record.InsertItem(false); else Record.UpdateItem(false);
        Response.Write("received:" + Utility.Tests.Recorder.Received);
    }
</script>
<form runat="server">
<asp:FormView ID="Record" runat="server" DefaultMode="ReadOnly" DataSourceID="Source" DataKeyNames="ID">
    <ItemTemplate><%# Eval("Name") %></ItemTemplate>
    <InsertItemTemplate>
        <asp:TextBox ID="Name" runat="server" Text='<%# Bind("Name") %>' />
        <asp:TextBox ID="Note" runat="server" Text='<%# Bind("Note") %>' />
        <asp:TextBox ID="Memo" runat="server" Text='<%# Bind("Memo") %>' />
    </InsertItemTemplate>
    <EditItemTemplate>
        <asp:TextBox ID="Name" runat="server" Text='<%# Bind("Name") %>' />
        <asp:TextBox ID="Note" runat="server" Text='<%# Bind("Note") %>' />
        <asp:TextBox ID="Memo" runat="server" Text='<%# Bind("Memo") %>' />
    </EditItemTemplate>
</asp:FormView>
<asp:ObjectDataSource ID="Source" runat="server" TypeName="Utility.Tests.Recorder"
    SelectMethod="Select" InsertMethod="Insert" UpdateMethod="Update" />
</form>
