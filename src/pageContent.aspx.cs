using System.Web;

public partial class common_pageContent : WebCode.PageContent {
}
