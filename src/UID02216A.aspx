<%@ Page Language="C#" %>
<script runat="server">
	protected override void Render(HtmlTextWriter objTextWriter)
	{
		Ixlelin.UserPanel.UID02216AUI objUI = new Ixlelin.UserPanel.UID02216AUI();
		objUI.OnInit(Context);
		objUI.Process();
		objUI.Render(objTextWriter);
	}
</script>
