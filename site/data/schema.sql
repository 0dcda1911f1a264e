create table if not exists sys_data (D_ID integer primary key autoincrement,D_Type text not null default '',D_Content text not null default '');
create table if not exists Sys_Admin (A_ID integer primary key autoincrement,A_Name text not null default '',A_Password text not null default '',A_Popedom text not null default '',A_Type integer not null default 0,A_OnLineTime text not null default '');
create table if not exists Sys_AdminLog (L_ID integer primary key autoincrement,L_AID integer not null default 0,L_Code integer not null default 0,L_Content text not null default '',L_Time text not null default '');
create table if not exists Sys_Popedom (P_ID integer primary key autoincrement,P_Code integer not null default 0,P_Type text not null default '',P_Name text not null default '',P_Url text not null default '',P_Order integer not null default 0,P_MOrder integer not null default 0);
create table if not exists User_Class (C_ID integer primary key autoincrement,C_ParentID integer not null default 0,C_OtherParentID integer not null default 0,
  C_Name text not null default '',C_Title text not null default '',C_Alias text not null default '',C_Description text not null default '',
  C_Keywords text not null default '',C_Explain text not null default '',C_ParentExplain text not null default '',C_Tags text not null default '',
  C_Order integer not null default 0,C_Template integer not null default 0,C_CTemplate integer not null default 0,C_Type integer not null default 0,
  C_Url text not null default '',C_URLMd5 text not null default '',C_Link text not null default '',C_Repeat integer not null default 0,
  C_Compare text not null default '',C_Image text not null default '',C_Density text not null default '',C_Input text not null default '');
create table if not exists User_Content (C_ID integer primary key autoincrement,C_CID integer not null default 0,C_Title text not null default '',
  C_OutTitle text not null default '',C_Url text not null default '',C_URLMd5 text not null default '',C_Number text not null default '',
  C_Template integer not null default 0,C_Content text not null default '',C_Summary text not null default '',C_Memo text not null default '',
  C_Image text not null default '',C_BackImage text not null default '',C_SideImage text not null default '',C_OtherUrl text not null default '',
  C_Price text not null default '',C_Compare text not null default '',C_Property integer not null default 0,C_Commend integer not null default 0,
  C_Tags text not null default '',C_Click integer not null default 0,C_Status integer not null default 0,C_Update text not null default '',
  C_Repeat integer not null default 0,C_RepMd5 text not null default '',C_Index integer not null default 0,C_Sync integer not null default 0,
  C_Product text not null default '',C_Correlate text not null default '',C_Density text not null default '',C_Link text not null default '',
  C_Type integer not null default 0,C_Input text not null default '',C_Description text not null default '',C_Keywords text not null default '',
  C_Order integer not null default 0);
create table if not exists User_Template (T_ID integer primary key autoincrement,T_Name text not null default '',T_Path text not null default '',T_Type integer not null default 0,T_Disabled text not null default '',T_Memo text not null default '');
create table if not exists Sys_Field (F_ID integer primary key autoincrement,F_TID integer not null default 0,F_Name text not null default '',F_Description text not null default '',F_Type integer not null default 0);
create table if not exists User_Keys (K_ID integer primary key autoincrement,K_Name text not null default '',K_Type integer not null default 0,K_Time text not null default '',K_IP text not null default '',K_Count integer not null default 0);
create table if not exists sys_Favourite (F_ID integer primary key autoincrement,F_MD5 text not null default '',F_Type integer not null default 0,F_Name text not null default '',F_Href text not null default '',F_Time text not null default '',F_Class integer not null default 0);
create table if not exists Sys_Change (C_ID integer primary key autoincrement,C_Title text not null default '',C_Time text not null default '',C_Content text not null default '',C_FinishedTime text not null default '',C_Finished integer not null default 0);
create table if not exists Sys_Collection (C_ID integer primary key autoincrement,C_Name text not null default '',C_Type integer not null default 0,C_XML text not null default '',C_Time text not null default '');
create table if not exists Sys_Const (C_ID integer primary key autoincrement,C_Name text not null default '',C_Content text not null default '',C_Memo text not null default '');
create table if not exists Sys_CSharp (C_ID integer primary key autoincrement,C_Name text not null default '',C_Content text not null default '',C_Memo text not null default '');
create table if not exists Sys_Temp (T_ID integer primary key autoincrement,T_Name text not null default '',T_Content text not null default '',T_Memo text not null default '');
create table if not exists Sys_Tip (T_ID integer primary key autoincrement,T_Code text not null default '',T_Content text not null default '');
create table if not exists Sys_Error (E_ID integer primary key autoincrement,E_Time text not null default '',E_Source text not null default '',E_Content text not null default '');
create table if not exists Sys_InnerLink (I_ID integer primary key autoincrement,I_Name text not null default '',I_URL text not null default '',I_Title text not null default '');
create table if not exists Sys_Domain (D_ID integer primary key autoincrement,D_Name text not null default '',D_Url text not null default '');
create table if not exists Sys_Redirect (R_ID integer primary key autoincrement,R_From text not null default '',R_To text not null default '');
create table if not exists Sys_Rewrite (R_ID integer primary key autoincrement,R_Name text not null default '',R_From text not null default '',R_To text not null default '',R_Order integer not null default 0);
create table if not exists Sys_Ask (A_ID integer primary key autoincrement,A_Title text not null default '',A_Content text not null default '',A_Answer text not null default '',A_Name text not null default '',A_Time text not null default '',A_Status integer not null default 0);
create table if not exists Sys_Email (E_ID integer primary key autoincrement,E_Name text not null default '',E_Status integer not null default 0,E_Time text not null default '');
create table if not exists Sys_EmailBox (B_ID integer primary key autoincrement,B_From text not null default '',B_To text not null default '',B_Subject text not null default '',B_Date text not null default '',B_Body text not null default '',B_File text not null default '',B_MessageID text not null default '',B_Read integer not null default 0);
create table if not exists Sys_SendEmail (S_ID integer primary key autoincrement,S_Title text not null default '',S_EML text not null default '',S_Date text not null default '',S_Memo text not null default '');
create table if not exists Sys_Thesaurus (T_ID integer primary key autoincrement,T_Name text not null default '',T_Words text not null default '');
create table if not exists Sys_RelationKeys (R_ID integer primary key autoincrement,R_Key text not null default '',R_Keys text not null default '');
create table if not exists Sys_SearchInfo (S_ID integer primary key autoincrement,S_Key text not null default '',S_Content text not null default '',S_CID integer not null default 0);
create table if not exists Sys_CustomRusult (C_ID integer primary key autoincrement,C_Key text not null default '',C_IDList text not null default '',C_Memo text not null default '');
create table if not exists Sys_ErrorKeys (E_ID integer primary key autoincrement,E_Name text not null default '',E_Memo text not null default '');
create table if not exists Sys_FastResult (F_ID integer primary key autoincrement,F_Key text not null default '',F_Count integer not null default 0,F_Spell text not null default '',F_Order integer not null default 0,F_Deleted integer not null default 0);
create table if not exists Sys_Spider (D_ID integer primary key autoincrement,D_Time text not null default '',D_Bot text not null default '',D_Url text not null default '',D_IP text not null default '');
create table if not exists Sys_SEO (S_ID integer primary key autoincrement,S_Name text not null default '',S_Url text not null default '',S_Keys text not null default '',S_Memo text not null default '');
create table if not exists Sys_SEOData (D_ID integer primary key autoincrement,D_SID integer not null default 0,D_Time text not null default '',D_Rank integer not null default 0,D_Count integer not null default 0,D_Memo text not null default '');
create table if not exists sys_Client (C_ID integer primary key autoincrement,C_Name text not null default '',C_Memo text not null default '',C_Session text not null default '',C_Time text not null default '',C_Type integer not null default 0);
create table if not exists Sys_ClientContact (C_ID integer primary key autoincrement,C_CID integer not null default 0,C_VID integer not null default 0,C_Time text not null default '',C_Memo text not null default '',C_Admin integer not null default 0);
create table if not exists Sys_VisitedReport (V_ID integer primary key autoincrement,V_Date text not null default '',V_Key text not null default '',V_Engine text not null default '',V_Referrer text not null default '',V_Url text not null default '',V_IP text not null default '',V_Session text not null default '',V_StayTime integer not null default 0,V_Memo text not null default '',V_Stop integer not null default 0,V_Client integer not null default 0);
create table if not exists Sys_VisitedStop (S_ID integer primary key autoincrement,S_Pattern text not null default '',S_Class text not null default '');
insert or ignore into sys_data (D_ID,D_Type,D_Content) values
 (1,'WebID','0'),
 (2,'WebName','示例网站'),
 (3,'WatermarkAlpha','50'),
 (4,'Watermark',''),
 (5,'EndDate',''),
 (6,'Email',''),
 (7,'Language','zh-cn'),
 (8,'NoExtend','0'),
 (9,'ExtendEndDate-33',''),
 (10,'ExtendEndDate-37',''),
 (11,'ExtendEndDate-5',''),
 (12,'ExtendEndDate-31',''),
 (13,'ExtendEndDate-41',''),
 (14,'MustDo','0'),
 (15,'SearchResult','1');
create unique index if not exists IX_Popedom on Sys_Popedom (P_Code);
insert or ignore into Sys_Popedom (P_Code,P_Type,P_Name,P_Url,P_Order,P_MOrder) values
 (1,'内容管理','栏目管理','/admin/class/default.aspx',1,10),
 (2,'内容管理','内容列表','/admin/class/contentlist.aspx',2,10),
 (3,'内容管理','所有栏目','/admin/class/allclass.aspx',3,10),
 (4,'内容管理','重复检查','/admin/class/repeat.aspx',4,10),
 (5,'内容管理','内容搜索','/admin/class/search.aspx',5,10),
 (6,'内容管理','生成静态','/admin/ordinary/buildhtml.aspx',6,10),
 (7,'内容管理','内链管理','/admin/ordinary/innerlinklist.aspx',7,10),
 (8,'内容管理','留言管理','/admin/ordinary/asklist.aspx',8,10),
 (9,'内容管理','页面助手','/admin/ordinary/pagehelper.aspx',9,10),
 (10,'内容管理','批量更新','/admin/ordinary/updatelist.aspx',10,10),
 (11,'内容管理','修改密码','/admin/ordinary/password.aspx',11,10),
 (12,'系统管理','网站设置','/admin/manage/setweb.aspx',1,20),
 (13,'系统管理','模板管理','/admin/manage/templetlist.aspx',2,20),
 (14,'系统管理','域名绑定','/admin/manage/domainlist.aspx',3,20),
 (15,'系统管理','301转向','/admin/manage/301redirect.aspx',4,20),
 (16,'系统管理','URL重写','/admin/manage/urlrewritelist.aspx',5,20),
 (17,'系统管理','管理员','/admin/manage/adminlist.aspx',6,20),
 (18,'系统管理','操作日志','/admin/manage/adminloglist.aspx?type=-1',7,20),
 (19,'系统管理','日志搜索','/admin/manage/adminlogsearch.aspx',8,20),
 (20,'扩展功能','常量','/admin/function/constlist.aspx',1,30),
 (21,'扩展功能','C#函数','/admin/function/csharplist.aspx',2,30),
 (22,'扩展功能','模板片段','/admin/function/templist.aspx',3,30),
 (23,'扩展功能','帮助提示','/admin/function/tiplist.aspx',4,30),
 (24,'扩展功能','错误记录','/admin/function/errorlist.aspx',5,30),
 (25,'扩展功能','采集网站','/admin/spider/weblist.aspx',6,30),
 (26,'扩展功能','分词词典','/admin/spider/dict.aspx',7,30),
 (27,'扩展功能','扩展服务','/admin/public/startext.aspx',8,30),
 (28,'搜索优化','快速结果','/admin/search/fasttiplist.aspx',1,40),
 (29,'搜索优化','屏蔽关键词','/admin/search/errorkeyslist.aspx',2,40),
 (30,'搜索优化','同义词','/admin/search/thesauruslist.aspx',3,40),
 (31,'搜索优化','相关搜索','/admin/search/relationkeyslist.aspx',4,40),
 (32,'搜索优化','人工结果','/admin/search/manualresult.aspx',5,40),
 (33,'搜索优化','搜索信息','/admin/search/searchinfolist.aspx',6,40),
 (34,'搜索优化','用户搜索词','/admin/search/userkeyslist.aspx',7,40),
 (35,'搜索优化','用户收藏','/admin/search/favouritelist.aspx',8,40),
 (36,'搜索优化','来访关键词','/admin/search/sekeys.aspx',9,40),
 (37,'搜索优化','来访记录','/admin/search/sekeyslist.aspx',10,40),
 (38,'SEO','客户管理','/admin/seo/clientlist.aspx',1,50),
 (39,'SEO','排名监测','/admin/seo/seolist.aspx',2,50),
 (40,'SEO','蜘蛛访问','/admin/seo/spiderlist.aspx',3,50),
 (41,'SEO','蜘蛛查询','/admin/seo/spidersearch.aspx',4,50),
 (42,'邮件','收件箱','/admin/email/emailboxlist.aspx',1,60),
 (43,'邮件','邮件地址','/admin/email/emaillist.aspx',2,60),
 (44,'邮件','发送邮件','/admin/email/sendemaillist.aspx',3,60);
insert or ignore into User_Template (T_ID,T_Name,T_Path,T_Type) values
 (1,'首页','default.html',0),
 (2,'内容页','content.html',1),
 (3,'栏目页','class.html',2),
 (4,'搜索页','search.html',3),
 (5,'比较页','compare.html',4);
insert or ignore into Sys_Field (F_ID,F_TID,F_Name,F_Description,F_Type) values
 (1,2,'C_Price','价格',1),
 (2,2,'C_Image','图片',1),
 (3,2,'C_Summary','摘要',1);
insert or ignore into Sys_Const (C_ID,C_Name,C_Content) values
 (1,'ContentReplace','&nbsp;&nbsp;,&nbsp;'),
 (2,'RobotsContent','User-agent: *
Disallow: /admin/
Sitemap: http://@domain@/sitemap.xml'),
 (3,'SearchTo','p@para1@|<a>@para1@@para3@</a>'),
 (4,'NoClickClass','0,未分类|1,广告');
insert or ignore into Sys_VisitedStop (S_ID,S_Pattern,S_Class) values (1,'googleads\.g\.doubleclick\.net','1');
insert or ignore into Sys_CSharp (C_ID,C_Name,C_Content,C_Memo) values
 (1,'ShowVisitedStop','public static string ShowVisitedStop(string s){int i;int.TryParse(s,out i);return i==0?"正常":"已屏蔽：";}','访问状态'),
 (2,'GetSelectValue','public static string GetSelectValue(string value,string options){foreach(string o in options.Split(''|'')){string[] a=o.Split('','');if(a.Length>1&&a[0].Trim()==value.Trim())return a[1];}return "";}','选项值的名称');
insert or ignore into Sys_Tip (T_ID,T_Code,T_Content) values (1,'1-1','访问路径，如 /news/，其中的 @c_id@ 换成栏目的编号。');
