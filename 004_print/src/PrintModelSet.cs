/*
 * Builds printable documents for work orders, purchases and returns, payment settlements, member
 * card issues and renewals, and stock records. A caller lists the document kinds with
 * GetPrintOrder, lists one kind's template names with SelectModelContent, then calls Print, which
 * sends the kind to a single receipt method. Each receipt method reads ReportSettings.xml from the
 * startup folder and finds the table named after its kind. InitReportInit then fills a PrintSet
 * with margins, fonts and the chosen template name. The method adds header fields, column headers
 * and '|'-separated rows for that template and hands the PrintSet to PrintModel,
 * SmallTicketPrintModel or SmallTicketPrint, previewing when isPrint is false and printing when it
 * is true.
 */
namespace print
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Data;

    using Business;
    using Business.BusinessObject;
    using Business.BusinessObject.会员;
    using Business.BusinessObject.财务;
    using Business.BusinessObject.提成;
    using Business.BusinessObject.会员.会员管理单据;
    using Business.BusinessObject.财务.付款单;
    using Business.BusinessObject.财务.收款单;
    using Business.BusinessObject.商品管理.商品远程调拨单;
    using Business.BusinessObject.商品管理.采购退货单;
    using System.Windows.Forms;
    using System.IO;
    using System.Drawing;
    using Business.BusinessObject.商品管理.商品库存盘点盈亏;
    using Business.BusinessObject.报表.工单.消费单;
    using Business.BusinessObject.报表.工单.小票;
    using PrintModel;
    using System.Configuration;
    using Business.BusinessObject.商品管理.商品期初盘点;
    using Business.BusinessObject.商品管理.商品调拨单;
    using Business.BusinessObject.商品管理.销售退货单;

    #endregion

    /// <summary>
    /// Static entry point for document printing that keeps no per-call state: each call creates its
    /// own PrintSet, DataSet and row list. The only shared data are the lookup arrays below. A
    /// template name held here has to match, character for character, the string the matching
    /// receipt method compares against the name read from settings. Otherwise that method shows its
    /// "set as default template" prompt instead of rendering.
    /// </summary>
    public class PrintModelSet
    {
        #region 属性定义

        /// <summary>
        /// 打印顺序
        /// </summary>
        private static string[] _printOder =
            {"消费单", "派工单", "工单小票", "采购入库单", "采购退货单", "应付帐款","应收帐款","会员办理","会员续费","期初库存",
            "商品调拨","材料领用","商品损溢","远程商品调拨","销售退货单"};

        /// <summary>
        /// 打印模板
        /// </summary>
        private static string[] _consumeModel = {"消费单通用模板","消费模板一","消费模板二","消费模板三","广元泰杰消费单"};

        /// <summary>
        /// Dispatch-sheet template names, all three recognised by WorkOrderDispatchList. The second
        /// name also appears among the work-receipt templates. The two are told apart only by which
        /// settings table the name was read from, not by the name itself.
        /// </summary>
        private static string[] _dispatchModel = { "派工单通用模板", "模板一","派工单小票模板"};

        /// <summary>
        /// Work-receipt template names checked in WorkOrderReceipt. The first goes to
        /// SmallTicketPrintModel with a SmallTicketModelHeader. The second builds a ticket for
        /// SmallTicketPrint with remaining-count lines from the member card.
        /// </summary>
        private static string[] _billModel = { "工单小票通用模板", "模板一"};

        /// <summary>
        /// The single purchase-receipt template name, the only one StockWorkOrderReceipt renders.
        /// </summary>
        private static string[] _stockModel = { "采购入库单模板" };

        /// <summary>
        /// The single purchase-return template name, compared in CancelMerchandiseWorkOrderReceipt.
        /// </summary>
        private static string[] _cancelModel = { "采购退货单模板" };

        /// <summary>
        /// The single payable-settlement template name, compared in AccountPayableWorkOrderReceipt.
        /// </summary>
        private static string[] _accountPayableModel = { "应付帐款模板" };

        /// <summary>
        /// The single receivable-settlement template name, compared in
        /// AccountReceivableWorkOrderReceipt.
        /// </summary>
        private static string[] _accountReceivableModel = { "应收帐款模板" };

        /// <summary>
        /// Member-card issue templates. The first is a full page sent through PrintModel; the
        /// second is a small ticket sent through SmallTicketPrint.
        /// </summary>
        private static string[] _memberModel = { "会员办理模板", "会员办理小票" };

        /// <summary>
        /// Member-card renewal templates, with the same full-page and ticket split as the issue
        /// templates.
        /// </summary>
        private static string[] _memberPrestoreModel = { "会员续费模板", "会员续费小票" };

        /// <summary>
        /// The single opening-stock template name, compared in ExpectStockReceipt.
        /// </summary>
        private static string[] _expectModel = { "期初库存模板" };

        /// <summary>
        /// The single stock-transfer template name, compared in GoodsRedeployReceipt.
        /// </summary>
        private static string[] _goodsRedeployModel = { "商品调拨模板" };

        /// <summary>
        /// The single material-requisition template name, compared in GoodsInnerReceipt.
        /// </summary>
        private static string[] _goodsInnerModel = { "材料领用模板" };

        /// <summary>
        /// The single profit-and-loss template name, compared in GoodsProfitAndLossReceipt.
        /// </summary>
        private static string[] _goodsProfitAndLossModel = { "商品损溢模板" };

        /// <summary>
        /// The single remote-transfer template name, compared in GoodsRemoteRedeployReceipt.
        /// </summary>
        private static string[] _goodsRemoteRedeployModel = { "远程商品调拨模板" };

        /// <summary>
        /// The single sales-return template name, compared in GoodsSaleReturnReceipt.
        /// </summary>
        private static string[] _goodssaleReturnModel = {"销售退货单模板"};
        #endregion


        #region 公共方法


        /// <summary>
        /// 获取打印顺序
        /// </summary>
        public static string[] GetPrintOrder()
        {
            // Returns the shared static array itself, not a copy, so a caller that writes into it
            // changes what every later caller sees. Its 15 entries are exactly the kinds that
            // SelectModelContent maps and Print dispatches.
            return PrintModelSet._printOder;
        }

        /// <summary>
        /// 更据选择的模板类型，获取相关打印模板类型
        /// </summary>
        /// <param name="type">模板类</param>
        /// <returns></returns>
        public static string[] SelectModelContent(string type)
        {
            // Maps a document kind from GetPrintOrder to its template names by exact,
            // case-sensitive match. For example, "派工单" yields the three dispatch names. Like
            // GetPrintOrder, it returns the shared array rather than a copy.
            switch (type)
            {
                case "消费单":
                        return PrintModelSet._consumeModel;
                case "派工单":
                        return PrintModelSet._dispatchModel;
                case "工单小票":
                        return PrintModelSet._billModel;
                case "采购入库单":
                        return PrintModelSet._stockModel;
                case "采购退货单":
                        return PrintModelSet._cancelModel;
                case "应付帐款":
                        return PrintModelSet._accountPayableModel;
                case "应收帐款":
                        return PrintModelSet._accountReceivableModel;
                case "会员办理":
                        return PrintModelSet._memberModel;
                case "会员续费":
                        return PrintModelSet._memberPrestoreModel;
                case "期初库存":
                        return PrintModelSet._expectModel;
                case "商品调拨":
                        return PrintModelSet._goodsRedeployModel;
                case "材料领用":
                        return PrintModelSet._goodsInnerModel;
                case "商品损溢":
                        return PrintModelSet._goodsProfitAndLossModel;
                case "远程商品调拨":
                        return PrintModelSet._goodsRemoteRedeployModel;
                case "销售退货单":
                        return PrintModelSet._goodssaleReturnModel;
                // A null or unrecognised type falls to default and returns null, so callers must
                // check the result before indexing into it.
                default:
                    return null;
            }
        }

        /// <summary>
        /// 打印全部
        /// </summary>
        /// <param name="type"></param>
        public static void Print(string type, object objects, bool isPrint)
        {
            // Each kind has its own if rather than an else-if chain. Because the kind strings
            // differ, at most one branch runs, and an unknown kind does nothing. type must not be
            // null, since Equals is called on it directly.
            if (type.Equals("消费单"))
            {
                // objects is ignored for the three work-order documents; the document printed is
                // whatever GetLastWorkOrder returns. A null result ends in the receipt method's
                // "no work order" message in both preview and print mode.
                WorkOrderConsumePrint(Business.BusinessObject.WorkOrder.GetLastWorkOrder(), isPrint);
            }
            if (type.Equals("派工单"))
            {
                WorkOrderDispatchList(Business.BusinessObject.WorkOrder.GetLastWorkOrder(), isPrint);
            }
            if (type.Equals("工单小票"))
            {
                WorkOrderReceipt(Business.BusinessObject.WorkOrder.GetLastWorkOrder(), isPrint);
            }
            if (type.Equals("采购入库单"))
            {
                // Purchase receipts ignore objects and print the record getPrevGoodsStock returns
                // for a newly created one. A null result gives sample data in preview and a
                // message when printing.
                StockWorkOrderReceipt(Business.BusinessObject.GoodsStock.getPrevGoodsStock(GoodsStock.NewGoodsStock()), isPrint);
            }
            if (type.Equals("采购退货单"))
            {
                // Purchase returns likewise ignore objects and print the record before a newly
                // created return.
                CancelMerchandiseWorkOrderReceipt(GoodsStockReturn.getPrevGoodsStockReturn(GoodsStockReturn.NewGoodsStockReturn()), isPrint);
            }
            if (type.Equals("应付帐款"))
            {
                // null is passed on so the receipt method takes its own null path: with isPrint false
                // it builds a sample preview, with isPrint true it shows a message and returns.
                if (objects == null)
                {
                    AccountPayableWorkOrderReceipt(null, isPrint);
                }
                else
                {
                    // The cast requires objects to be a PaymentOrderSettle; an object of any other
                    // type throws InvalidCastException here, before the receipt method runs.
                    AccountPayableWorkOrderReceipt((PaymentOrderSettle)objects, isPrint);
                }
            }
            if (type.Equals("应收帐款"))
            {
                if (objects == null)
                {
                    AccountReceivableWorkOrderReceipt(null, isPrint);
                }
                else
                {
                    // Same pattern as the payable branch: a non-null objects must be a
                    // PaymentReceiving or the cast throws.
                    AccountReceivableWorkOrderReceipt((PaymentReceiving)objects, isPrint);
                }
            }
            if (type.Equals("会员办理"))
            {
                if (objects == null)
                {
                    MemberCardReceipt(null, isPrint);
                }
                else
                {
                    // A non-null objects must be a MemberCardAdd. A null one reaches
                    // MemberCardReceipt's own branch, which previews an empty new card or refuses
                    // to print.
                    MemberCardReceipt((MemberCardAdd)objects, isPrint);
                }
            }
            if (type.Equals("会员续费"))
            {
                if (objects == null)
                {
                    MemberCardPrestoreReceipt(null, isPrint);
                }
                else
                {
                    // A non-null objects must be a MemberCardPrestore. Null goes to the renewal
                    // method's own sample-or-message branch.
                    MemberCardPrestoreReceipt((MemberCardPrestore)objects, isPrint);
                }
            }
            if (type.Equals("期初库存"))
            {
                // Opening stock ignores objects and prints the stocktake of the default warehouse.
                // ExpectStockReceipt repeats this same lookup when it receives null in preview
                // mode.
                ExpectStockReceipt(GoodsStocktake.GetGoodsStocktake(WarehouseList.GetWarehouseList().GetDefaultWarehouse()), isPrint);
            }
            if (type.Equals("商品调拨"))
            {
                // Stock transfer ignores objects and prints the transfer before a newly created
                // one.
                GoodsRedeployReceipt(GoodsRedeploy.getPrevGoodsRedeploy(GoodsRedeploy.NewGoodsRedeploy()), isPrint);
            }
            if (type.Equals("材料领用"))
            {
                // Material requisition ignores objects and prints the record before a newly
                // created one.
                GoodsInnerReceipt(GoodsInner.getPrevGoodsInner(GoodsInner.NewGoodsInner()), isPrint);
            }
            if (type.Equals("商品损溢"))
            {
                // Profit and loss is reached through the fully qualified type name. The record
                // printed is the one before a new record created for the default warehouse.
                GoodsProfitAndLossReceipt(Business.BusinessObject.商品管理.商品库存盘点盈亏.GoodsProfitAndLoss.getPrevGoodsProfitAndLoss(Business.BusinessObject.商品管理.商品库存盘点盈亏.GoodsProfitAndLoss.NewGoodsProfitAndLoss(WarehouseList.GetWarehouseList().GetDefaultWarehouse())), isPrint);
            }
            // A cast of null to GoodsSaleReturn yields null without throwing, so this branch needs
            // no null test. A non-null object of another type still throws InvalidCastException.
            if (type.Equals("销售退货单"))
            {
                // With no document, preview shows sample data and printing ends at the "nothing to
                // print" message.
                GoodsSaleReturnReceipt((GoodsSaleReturn)objects, isPrint);
            }
            if (type.Equals("远程商品调拨"))
            {
                if (objects == null)
                {
                    GoodsRemoteRedeployReceipt(null, isPrint);
                }
                else
                {
                    // A non-null objects must be a GoodsRemoteRedeploy. Null takes the
                    // remote-transfer method's own preview-or-message branch.
                    GoodsRemoteRedeployReceipt((GoodsRemoteRedeploy)objects, isPrint);
                }
            }
        }

        /// <summary>
        /// 初始化报表设置值
        /// </summary>
        /// <param name="printerSet">对象</param>
        /// <param name="dt">相关DataTable</param>
        /// <param name="memo">备注</param>
        /// <returns>返回显示模板类型</returns>
        private static string InitReportInit(PrintSet printerSet, DataTable dt, string memo)
        {
            // Reads only the first row of the matched settings table. An empty table makes Rows[0]
            // throw, which the catch below turns into a message and an empty template name.
            try
            {
                // Each margin and paper size must be text that float.Parse accepts under the
                // current culture. A blank or non-numeric cell throws and skips every later
                // assignment, leaving only the fields already set on printerSet.
                printerSet.BottonMargin = float.Parse(dt.Rows[0]["MarginBottom"].ToString());
                printerSet.TopMargin = float.Parse(dt.Rows[0]["MarginTop"].ToString());
                printerSet.LeftMargin = float.Parse(dt.Rows[0]["MarginLeft"].ToString());
                printerSet.RightMargin = float.Parse(dt.Rows[0]["MarginRight"].ToString());
                printerSet.PaperWidth = float.Parse(dt.Rows[0]["PageWidth"].ToString());
                printerSet.PaperHeight = float.Parse(dt.Rows[0]["PageHeight"].ToString());
                // Only the exact value "H" sets PrintOrientation to true. Anything else, including
                // an empty cell or a lowercase "h", gives false.
                if (dt.Rows[0]["Orientation"].ToString().Equals("H"))
                {
                    printerSet.PrintOrientation = true;
                }
                else
                {
                    printerSet.PrintOrientation = false;
                }
                printerSet.PrintName = dt.Rows[0]["PrinterName"].ToString();

                // ReportName packs several settings separated by '|'. Index 1 is the template name
                // returned to the caller, 2 the pixel font size shared by both fonts, 3 the remark
                // text, and 5 the company-name font size; index 4 is not read here. For example,
                // "a|消费单通用模板|12|r|b|20" gives that template, 12-pixel fonts, remark memo+"r" and
                // company size 20. A value with fewer than six fields throws
                // IndexOutOfRangeException, which is caught.
                string showType = dt.Rows[0]["ReportName"].ToString().Split('|')[1];
                printerSet.TableHearderFont = new Font("黑体", float.Parse(dt.Rows[0]["ReportName"].ToString().Split('|')[2]), FontStyle.Regular, GraphicsUnit.Pixel);
                printerSet.ContentFont = new Font("宋体", float.Parse(dt.Rows[0]["ReportName"].ToString().Split('|')[2]), FontStyle.Regular, GraphicsUnit.Pixel);
                // The document memo comes first and the configured remark follows with no
                // separator. A null memo contributes nothing, because string concatenation treats
                // null as empty.
                printerSet.Remark = memo + dt.Rows[0]["ReportName"].ToString().Split('|')[3];
                printerSet.CompanyFontSize = float.Parse(dt.Rows[0]["ReportName"].ToString().Split('|')[5]);

                return showType;
            }
            catch (Exception ex)
            {
                // Every failure lands here, whether a bad number, a missing column or too few '|'
                // fields. The caller still sets its hasSettings flag, but none of its template
                // comparisons match an empty name, so the user next sees the "set as default
                // template" prompt.
                MessageBox.Show(ex.Message + " 请重新设置并保存打印配置");
                return string.Empty;
            }

        }

        /// <summary>
        /// 销售退货单
        /// </summary>
        /// <param name="theGoodsReturn"></param>
        public static void GoodsSaleReturnReceipt(GoodsSaleReturn theGoodsReturn, bool isPrint)
        {
            // ret collects table rows as '|'-separated strings, one field per column header. In
            // preview it may already hold the sample row before any real entries are appended.
            IList<string> ret = new List<string>();
            // Unlike the other goods documents, a return that exists but fails IsValid is treated
            // as missing: preview replaces it with sample data and printing is refused.
            if (theGoodsReturn == null || !theGoodsReturn.IsValid)
            {
                if (!isPrint)
                {
                    // The sample row has eight fields, one for each column built below, so the
                    // preview table shows a row whatever the new object's entry list holds.
                    ret.Add("成品仓库|A001|1234|座垫|个|1|300.5|300.5");
                    // The new return gets an ID, cash settlement and an operator name so the
                    // header and footer have values. Cash settlement selects the five-field header
                    // below.
                    theGoodsReturn = GoodsSaleReturn.NewGoodsSaleReturn();
                    theGoodsReturn.WorkId = "GB-2009-04-13";
                    theGoodsReturn.SettleType = EPaySettleType.现金;
                    theGoodsReturn.OptPerson = "系统管理员";
                }
                else
                {
                    MessageBox.Show("没有要打印的销售退货单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            // hasSettings becomes true only when the file exists and contains a table named after
            // this document. model then holds the template name InitReportInit returned, or an
            // empty string if reading failed.
            bool hasSettings = false;
            try
            {
                // A missing file is not an exception path: hasSettings stays false and the "set template
                // first" message is shown. The FileNotFoundException catch only covers the file
                // vanishing between Exists and ReadXml. Other read errors, such as malformed XML,
                // are not caught here and propagate to the caller.
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    // Tables are matched by exact TableName and the first match wins. The break
                    // stops the search, so a later table with the same name is ignored.
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "销售退货单")
                        {
                            model = InitReportInit(printerSet, table, theGoodsReturn.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                #region
                // Only the single sales-return template name is rendered. Any other stored name,
                // including the empty one left after a settings error, goes to the prompt in the
                // else branch.
                if (model.Equals("销售退货单模板"))
                {
                    
                    // A return can have no customer, so the name falls back to an empty string
                    // instead of throwing on CustomerName.
                    string customerName = theGoodsReturn.Customer == null ? string.Empty : theGoodsReturn.Customer.CustomerName;
                    string[] Title;
                    // Prepaid-card returns get a sixth header field with the advance amount; all
                    // other settlement types show five. Every other header setting is the same for
                    // both lengths.
                    if (theGoodsReturn.SettleType == EPaySettleType.预付卡)
                    {
                        Title = new string[6] {
                    "单据编号:"+theGoodsReturn.WorkId, 
                    "商品总金额:"+theGoodsReturn.GoodsMoney.ToString(), 
                    "时间:"+theGoodsReturn.CreatTime.ToShortDateString(),
                    "结算方式:"+theGoodsReturn.SettleType.ToString(), 
                    "退货客户:"+customerName,
                    "预付金额:"+theGoodsReturn.AdvanceMoney
                    
                    };
                        printerSet.PrintHeader = Title;
                    }
                    else
                    {

                        Title = new string[5] {
                    "单据编号:"+theGoodsReturn.WorkId, 
                    "商品总金额:"+theGoodsReturn.GoodsMoney.ToString(), 
                    "时间:"+theGoodsReturn.CreatTime.ToShortDateString(),
                    "结算方式:"+theGoodsReturn.SettleType.ToString(), 
                    "退货客户:"+customerName  };

                        printerSet.PrintHeader = Title;
                    }
                    // Column widths are percentages totalling 100 (15+10+10+25+8+10+8+14). Each
                    // row string below supplies its fields in this same order, with the unit price
                    // before the quantity.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 15;
                    th1.TableHeaderContext = "退货仓库";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "商品编号";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 10;
                    th3.TableHeaderContext = "商品条码";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 25;
                    th4.TableHeaderContext = "商品名称";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 8;
                    th5.TableHeaderContext = "单位";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 10;
                    th6.TableHeaderContext = "单价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 8;
                    th7.TableHeaderContext = "数量";
                    tabtitle.Add(th7);

                    TableHeader th8 = new TableHeader();
                    th8.Percent = 14;
                    th8.TableHeaderContext = "金额";
                    tabtitle.Add(th8);


                    printerSet.PrintTableHeader = tabtitle;

                    // Each entry becomes one eight-field row in column order. stockWarehouse must
                    // be set on every entry, because its Name is read without a check.
                    GoodsSaleReturnEntryList theGoodsEntryList = theGoodsReturn.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            string str = theGoodsEntryList[cnt].stockWarehouse.Name
                                + "|" + theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].SalePreference.ToString()
                                + "|" + theGoodsEntryList[cnt].Number.ToString()
                                + "|" + theGoodsEntryList[cnt].Total.ToString();

                            ret.Add(str);
                        }
                    }
                    

                    // Four footer slots: the operator, two empty spacers, and a handler label that
                    // is left without a value.
                    Title = new string[4] {
                 "操作员:"+theGoodsReturn.OptPerson, 
                 "", "",
                 "经办人:" 
                };


                    printerSet.ButtomHeader = Title;
                    // PrintHeaderRowCount and PrintHeaderColWidth are set together, with one width
                    // percentage per count, here 70 and 30.
                    printerSet.PrintHeaderRowCount = 2;
                    printerSet.PrintHeaderColWidth = new int[2] { 70, 30 };
                    // The heading is the current enterprise's name followed by the document label.
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "销售退货单";
                    printerSet.PrintContext = ret;

                    // IsTableButtom stays false and no TableButtomHeader is assigned, unlike the
                    // consumption templates, which set both.
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    // Constructing PrintModel is the whole hand-off: the instance is not kept
                    // afterwards. Everything it needs must therefore already be on printerSet, and
                    // isPrint selects preview or printing.
                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                #endregion
                else
                {
                    // Reached when settings exist but name a different template, or when reading
                    // them failed and model is empty.
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置销售退货单模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 工单消费单
        /// </summary>
        /// <param name="theWork">工单</param>
        public static void WorkOrderConsumePrint(WorkOrder theWork, bool isPrint)
        {
            // A work order is required even for preview. Unlike the goods and payment documents,
            // this method has no sample fallback.
            if (theWork == null)
            {
                MessageBox.Show("没有要打印的工单");
                return;
            }
            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "消费单")
                        {
                            model = InitReportInit(printerSet, table, theWork.Memo);
                            // The remark is switched on as soon as settings are read, so every
                            // consumption template below prints it.
                            printerSet.PrintRemark = true;
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The report is built before checking hasSettings, so it is computed even when no
            // consumption-sheet settings exist.
            ConsumeReport report = ConsumeReport.GetConsumeReport(theWork);
            // CompanyName is set from the report here; only template one assigns it again, to the
            // same value.
            printerSet.CompanyName = report.ReportName;

            IList<string> strlist = new List<string>();
            string[,] ary = report.EntryList;
            // Flattens the report's two-dimensional entry table into one string per row, joining
            // columns with '|' and adding no trailing separator. A row {"A","B","C"} becomes
            // "A|B|C", and a table with zero rows gives an empty list.
            for (int idx = 0; idx < ary.GetLength(0); idx++)
            {
                string str = string.Empty;
                for (int col = 0; col < ary.GetLength(1); col++)
                {
                    if (col == ary.GetLength(1) - 1)
                        str = str + ary[idx, col];
                    else
                        str = str + ary[idx, col] + "|";
                }
                strlist.Add(str);
            }

            if (hasSettings)
            {
                string[] Title;

                #region 模板一
                // The generic consumption template: ten header fields, seven columns and a totals
                // strip under the table.
                if (model.Equals("消费单通用模板"))
                {

                    // Money amounts are turned into float through their text form before printing,
                    // so they appear with float's ToString formatting.
                    Title = new string[10]{"单号:"+report.WorkId,
                       "日期:"+DateTime.Now.ToShortDateString(),"车牌号:"+
                       report.CarNumber,"会员类型:"+report.MemberType,"电话:"+
                       report.TelPhone,"会员卡号:"+report.MemberNumber,
                       "原卡金额:"+float.Parse(report.OldMoney.ToString()),
                       "现卡金额:"+float.Parse(report.CurMoney.ToString()),
                       "传真:"+report.FaxPhone,"客户:"+report.CustomerName};
                    printerSet.PrintHeader = Title;

                    // Widths 36+10+12+10+12+8+12 total 100. Rows from EntryList print under these
                    // columns field by field, so the report's column order decides what lines up
                    // with each heading.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 36;
                    th1.TableHeaderContext = "服务项目";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "消费方式";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 12;
                    th3.TableHeaderContext = "原价";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "折扣";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 12;
                    th5.TableHeaderContext = "数量";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 8;
                    th6.TableHeaderContext = "执行价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 12;
                    th7.TableHeaderContext = "小计";
                    tabtitle.Add(th7);

                    printerSet.PrintTableHeader = tabtitle;
                    // IsTableButtom true goes with the TableButtomHeader assigned below. IsCol is
                    // given the same value 6 in templates two and three.
                    printerSet.IsTableButtom = true;
                    printerSet.IsCol = 6;

                    Title = new string[4] {
               "地址:"+report.Address, 
               "开户行:"+report.AccountName,
               "帐号:"+report.AccountNumber,
               "客户签字:"
              };
                    printerSet.ButtomHeader = Title;


                    // The grand total is recomputed as unpaid plus paid rather than read from the
                    // report. With 50 unpaid and 150 paid, the last field reads 合计金额：￥200. The
                    // discount amount is shown but is not part of that sum.
                    Title = new string[4] {
               "折扣金额:￥"+float.Parse(report.RateMoney.ToString())  , 
               "未付金额:￥"+float.Parse(report.NotPayMoney.ToString()) ,
               "已付金额:￥"+float.Parse(report.PayMoney.ToString()) ,
               "合计金额：￥"+(float.Parse(report.NotPayMoney.ToString())+float.Parse(report.PayMoney.ToString())).ToString()
              };
                    printerSet.TableButtomHeader = Title;
                    printerSet.RowSpacing = 30;
                    printerSet.PrintContext = strlist;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;

                }
                #endregion

                #region 广元泰杰消费单
                else if (model.Equals("广元泰杰消费单"))
                {
                    // This variant adds the car name and customer mobile to the header, twelve
                    // fields in all, and keeps the same seven columns and totals strip as the
                    // generic template.
                    Title = new string[12]{"单号:"+report.WorkId,
                       "日期:"+DateTime.Now.ToShortDateString(),"车牌号:"+
                       report.CarNumber,"会员类型:"+report.MemberType,"电话:"+
                       report.TelPhone,"会员卡号:"+report.MemberNumber,
                       "原卡金额:"+float.Parse(report.OldMoney.ToString()),
                       "现卡金额:"+float.Parse(report.CurMoney.ToString()),
                       "传真:"+report.FaxPhone,"客户姓名:"+report.CustomerName,
                       "车牌名称:"+report.CarName,
                       "客户电话:"+report.CustomerMobile};
                    printerSet.PrintHeader = Title;


                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 36;
                    th1.TableHeaderContext = "服务项目";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "消费方式";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 12;
                    th3.TableHeaderContext = "原价";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "折扣";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 12;
                    th5.TableHeaderContext = "数量";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 8;
                    th6.TableHeaderContext = "执行价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 12;
                    th7.TableHeaderContext = "小计";
                    tabtitle.Add(th7);

                    printerSet.PrintTableHeader = tabtitle;
                    printerSet.IsTableButtom = true;
                    printerSet.IsCol = 6;


                    // The footer shows account name, bank and account number. Leading spaces in
                    // the labels pad each one across its slot.
                    Title = new string[4] {
               "开户名:"+report.AccountName,"            开户行:"+report.AcconntBlank,"                   帐号:"+report.AccountNumber,"                客户签字:"
              };
                    printerSet.ButtomHeader = Title;


                    Title = new string[4] {
               "折扣金额:￥"+float.Parse(report.RateMoney.ToString())  , 
               "未付金额:￥"+float.Parse(report.NotPayMoney.ToString()) ,
               "已付金额:￥"+float.Parse(report.PayMoney.ToString()) ,
               "合计金额：￥"+(float.Parse(report.NotPayMoney.ToString())+float.Parse(report.PayMoney.ToString())).ToString()
              };
                    printerSet.TableButtomHeader = Title;
                    printerSet.RowSpacing = 30;
                    printerSet.PrintContext = strlist;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;
                }
                #endregion

                #region
                else if (model.Equals("消费模板一"))
                {
                    // Template one is a narrow ticket: eight header fields, five columns, and a
                    // sum it computes itself from quantity times price.
                    Title = new string[8]{"单号:"+report.WorkId,
                       "日期:"+DateTime.Now.ToShortDateString(),
                       "客户姓名:"+report.CustomerName,
                       "车牌号:"+report.CarNumber,
                       "卡类型:"+report.MemberType,
                       "会员卡号："+report.MemberNumber,
                       "原卡金额:"+float.Parse(report.OldMoney.ToString()),
                       "现卡金额:"+float.Parse(report.CurMoney.ToString())};
                    printerSet.PrintHeader = Title;


                    // Widths 10+40+15+15+20 total 100. Every rebuilt row below leaves the first,
                    // type column empty.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "类型";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 40;
                    th2.TableHeaderContext = "服务项目或商品";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 15;
                    th3.TableHeaderContext = "数量";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 15;
                    th4.TableHeaderContext = "单价";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 20;
                    th5.TableHeaderContext = "小计";
                    tabtitle.Add(th5);

                    printerSet.PrintTableHeader = tabtitle;
                    printerSet.IsTableButtom = true;


                    Title = new string[4] {
               "电话:"+report.TelPhone,
               "地址:"+report.Address,
               "",
               "客户签字:"
              };
                    printerSet.ButtomHeader = Title;
                    printerSet.CompanyName = report.ReportName;

                    IList<string> listcontextstr = new List<string>();
                    float sumprice = 0;
                    // Each consumption row is cut down to five fields: an empty type, field 0 as
                    // the item, field 4 as the quantity, field 5 as the price, and their product
                    // as the subtotal. A row whose field 4 is "2" and field 5 is "￥25" becomes
                    // "|A|2|25|50", and 50 is added to sumprice. Rows with fewer than six fields
                    // throw IndexOutOfRangeException, and non-numeric values throw
                    // FormatException.
                    for (int i = 0; i < strlist.Count; i++)
                    {
                        string newstr = string.Empty;
                        string[] arystr = strlist[i].Split('|');
                        // Leading ￥ and □ characters are stripped from the price so float.Parse
                        // can read it; any other prefix makes the parse throw.
                        arystr[5] = arystr[5].TrimStart('￥', '□');

                        newstr = "|"+ arystr[0] + "|" + arystr[4] + "|"+ arystr[5] + "|" +(float.Parse(arystr[4])*float.Parse(arystr[5]));
                        sumprice = sumprice + (float.Parse(arystr[4]) * float.Parse(arystr[5]));
                        listcontextstr.Add(newstr);
                    }

                    printerSet.PrintContext = listcontextstr;

                    // The same sum fills both the 大写 and 小写 slots as a plain number, the second
                    // with a ￥ prefix.
                    Title = new string[4] {
               "大写:",sumprice.ToString(),"小写:","￥"+sumprice.ToString()
              };
                    printerSet.TableButtomHeader = Title;

                    printerSet.RowSpacing = 30;
                    // Unlike the other consumption templates, this one assigns no LogoImage and
                    // uses the 小票 model type.
                    printerSet.ModelTypes = ModelType.小票;
                }
                #endregion

                #region
                else if (model.Equals("消费模板二"))
                {
                    // Template two mixes work-order data into the header: the customer name and
                    // car name come from theWork, so CustomerCar must not be null. The labels for
                    // the next service time and the mileage print with no value.
                    Title = new string[12]{"服务日期:"+DateTime.Now.ToShortDateString(),
                       "单号:"+report.WorkId,
                       "车号:"+report.CarNumber,
                       "客户名称:"+theWork.CustomerName,
                       "联系人:"+report.CustomerName,
                       "车名:"+theWork.CustomerCar.CarName,
                       "联系电话:"+report.CustomerMobile,
                       "下次保养时间:",
                       "里程:",
                       "会员类型:"+report.MemberType,
                       "会员卡号:"+report.MemberNumber,
                       "卡余额:"+float.Parse(report.CurMoney.ToString())};
                    printerSet.PrintHeader = Title;

                    // Twelve header fields laid out with three widths, 40+30+30 = 100.
                    printerSet.PrintHeaderRowCount = 3;
                    printerSet.PrintHeaderColWidth = new int[3] { 40, 30, 30 };                    


                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 36;
                    th1.TableHeaderContext = "服务项目";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "消费方式";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 12;
                    th3.TableHeaderContext = "原价";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "折扣";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 12;
                    th5.TableHeaderContext = "数量";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 8;
                    th6.TableHeaderContext = "执行价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 12;
                    th7.TableHeaderContext = "小计";
                    tabtitle.Add(th7);

                    printerSet.PrintTableHeader = tabtitle;
                    printerSet.IsTableButtom = true;
                    printerSet.IsCol = 6;
                    // The company address, phone and fax go into their own PrintSet fields here
                    // instead of the footer.
                    printerSet.CompanyAddress = report.Address;
                    printerSet.CompanyTel = "电话:" + report.TelPhone;
                    printerSet.CompanyFax = "传真:" + report.FaxPhone;

                    Title = new string[4] {
               "开户行:"+report.AccountName,
               "",
               "帐号:"+report.AccountNumber,
               "客户签字:"
              };
                    printerSet.ButtomHeader = Title;


                    Title = new string[4] {
               "折扣金额:￥"+float.Parse(report.RateMoney.ToString())  , 
               "未付金额:￥"+float.Parse(report.NotPayMoney.ToString()) ,
               "已付金额:￥"+float.Parse(report.PayMoney.ToString()) ,
               "合计金额：￥"+(float.Parse(report.NotPayMoney.ToString())+float.Parse(report.PayMoney.ToString())).ToString()
              };

                    printerSet.TableButtomHeader = Title;
                    printerSet.RowSpacing = 30;

                    // ButtonsCount 4 matches the four footer widths, 45+20+20+15 = 100.
                    printerSet.ButtonsCount = 4;
                    printerSet.ButtonsColWidth = new int[4] { 45, 20, 20, 15 };
                    printerSet.PrintContext = strlist;
                    // This template uses the 小计 model type and assigns no logo.
                    printerSet.ModelTypes = ModelType.小计;
                }
                #endregion

                #region 模板三
                else if (model.Equals("消费模板三"))
                {
                    // Template three follows the generic layout with twelve header fields,
                    // including an empty placeholder before the customer mobile, and labels the
                    // card amounts as balances.
                    Title = new string[12]{"单号:"+report.WorkId,
                       "日期:"+DateTime.Now.ToShortDateString(),"车牌号:"+
                       report.CarNumber,"会员类型:"+report.MemberType,"电话:"+
                       report.TelPhone,"会员卡号:"+report.MemberNumber,
                       "原卡余额:"+float.Parse(report.OldMoney.ToString()),
                       "现卡余额:"+float.Parse(report.CurMoney.ToString()),
                       "传真:"+report.FaxPhone,"客户:"+report.CustomerName,
                       "","客户电话:"+report.CustomerMobile};
                    printerSet.PrintHeader = Title;


                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 36;
                    th1.TableHeaderContext = "服务项目";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "消费方式";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 12;
                    th3.TableHeaderContext = "原价";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "折扣";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 12;
                    th5.TableHeaderContext = "数量";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 8;
                    th6.TableHeaderContext = "执行价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 12;
                    th7.TableHeaderContext = "小计";
                    tabtitle.Add(th7);

                    printerSet.PrintTableHeader = tabtitle;
                    printerSet.IsTableButtom = true;
                    printerSet.IsCol = 6;


                    Title = new string[4] {
               "地址:"+report.Address,
               "开户行:"+report.AccountName,
               "帐号:"+report.AccountNumber,
               "客户签字:"
              };
                    printerSet.ButtomHeader = Title;


                    Title = new string[4] {
               "折扣金额:￥"+float.Parse(report.RateMoney.ToString())  , 
               "未付金额:￥"+float.Parse(report.NotPayMoney.ToString()) ,
               "已付金额:￥"+float.Parse(report.PayMoney.ToString()) ,
               "合计金额：￥"+(float.Parse(report.NotPayMoney.ToString())+float.Parse(report.PayMoney.ToString())).ToString()
              };

                    printerSet.TableButtomHeader = Title;
                    printerSet.RowSpacing = 30;
                    printerSet.PrintContext = strlist;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;
                }
                #endregion
                else
                {
                    // The return matters: without it, control would reach the PrintModel
                    // construction below with a PrintSet that has no headers or rows.
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // One construction serves whichever of the four matched templates filled
                // printerSet; an unmatched name has already returned above.
                global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
            }
            else
            {
                MessageBox.Show("请先设置打印消费单模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 派工单
        /// </summary>
        /// <param name="theWork">工单</param>
        public static void WorkOrderDispatchList(WorkOrder theWork, bool isPrint)
        {
            // As with the consumption sheet, a work order is required in both preview and print
            // mode.
            if (theWork == null)
            {
                MessageBox.Show("没有要打印的工单");
                return;
            }
            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "派工单")
                        {
                            model = InitReportInit(printerSet, table, theWork.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                IList<string> strlist = new List<string>();
                string[,] ary = null;

                // Both reports are fetched only after settings are found. The dispatch report
                // supplies header and footer values, while rows come from theWork's lists or from
                // the dispatch report's EntryList, depending on the template.
                ConsumeReport report = ConsumeReport.GetConsumeReport(theWork);
                DispatchListReport dreport = DispatchListReport.GetDispatchListReport(theWork);

                string[] Title;

                #region 派工单通用模板
                // General dispatch template. Each branch in this chain constructs its own
                // PrintModel or ticket printer instead of sharing one after the chain.
                if (model.Equals("派工单通用模板"))
                {

                    // Four header fields laid out with four widths, 25+25+20+30 = 100.
                    Title = new string[4]{"单号:"+theWork.WorkId,
                       "日期:"+DateTime.Now.ToShortDateString(),"车牌号:"+
                       dreport.CarNumber,"客户:"+dreport.CustomerName};
                    printerSet.PrintHeader = Title;
                    printerSet.PrintHeaderRowCount = 4;
                    printerSet.PrintHeaderColWidth = new int[4] {25,25,20,30 };

                    // Six columns at 10+30+10+10+20+20 = 100. The service rows and goods rows
                    // below both supply six fields.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 30;
                    th2.TableHeaderContext = "服务项目或商品";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 10;
                    th3.TableHeaderContext = "单位";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "数量";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 20;
                    th5.TableHeaderContext = "出库仓库";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 20;
                    th6.TableHeaderContext = "施工班组";
                    tabtitle.Add(th6);


                    printerSet.PrintTableHeader = tabtitle;

                    ary = dreport.EntryList;
                    // Service entries give the code, name, an empty unit, the quantity and two
                    // empty trailing fields, so the warehouse and team columns stay blank. For
                    // example: "C|N||2||".
                    foreach (WorkOrderProjectEntry entry in theWork.ProjectList)
                    {
                        strlist.Add(entry.Encoding + "|" + entry.Name + "||" + entry.Number+"||");
                    }

                    // Goods entries fill the unit and warehouse and leave the team empty.
                    // TheWarehouse is concatenated directly, so its ToString result is what
                    // prints. Services are listed first, then goods.
                    foreach (GoodsSaleEntry entry in theWork.GoodsList)
                    {
                        strlist.Add(entry.Encoding + "|" + entry.Name + "|" + entry.Unit + "|"
                           + entry.Number + "|" + entry.TheWarehouse + "|");
                    }

                    // Eight footer slots: operator, store room, a spacer, finance, the
                    // car-condition text, two spacers and the customer signature.
                    Title = new string[8] {
               "操作员:"+dreport.OptName, 
               "库房:","",
               "财务:"  ,"车况检查:"+dreport.CarInfo,"","",
               "客户签字:"
              };


                    printerSet.ButtomHeader = Title;

                    printerSet.CompanyName = dreport.ReportName;
                    printerSet.PrintContext = strlist;
                    printerSet.IsTableButtom = false;
                    printerSet.RowSpacing = 30;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;
                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);

                }
                #endregion

                #region 模板一
                else if (model.Equals("模板一"))
                {
                    // Template one has five header fields, the last a customer-phone label with no
                    // value, over widths 20+15+15+30+20 = 100. CustomerCar must not be null.
                    Title = new string[5]{"单号:"+theWork.WorkId,
                       "日期:"+DateTime.Now.ToShortDateString(),
                       "车型:"+theWork.CustomerCar.CarName,
                       "车牌号:"+dreport.CarNumber,"客户电话:"
                      };
                    printerSet.PrintHeader = Title;
                    printerSet.PrintHeaderRowCount = 5;
                    printerSet.PrintHeaderColWidth = new int[5] { 20,15,15,30,20 };

                    // Eight columns at 17+10+22+9+9+5+10+18 = 100. The last column receives the
                    // inspection labels added below.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 17;
                    th1.TableHeaderContext = "施工项目";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "规格";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 22;
                    th3.TableHeaderContext = "施工人";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 9;
                    th4.TableHeaderContext = "起始时间";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 9;
                    th5.TableHeaderContext = "结束时间";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 5;
                    th6.TableHeaderContext = "工时";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 10;
                    th7.TableHeaderContext = "验收签名";
                    tabtitle.Add(th7);


                    TableHeader th8 = new TableHeader();
                    th8.Percent = 18;
                    th8.TableHeaderContext = "车身外观";
                    tabtitle.Add(th8);


                    printerSet.PrintTableHeader = tabtitle;


                    // Five check labels, placed one each, in this order, in the last column of the
                    // first five rows.
                    string[] verification = {"灯光检验","内饰检验","音响检验",
                        "漆面检验","电器仪表"};

                    ary = dreport.EntryList;

                    IList<WorkOrderProjectEntry> projectList = theWork.ProjectList;
                    for (int idx = 0; idx < projectList.Count; idx++)
                    {
                        string str = string.Empty;

                        IList<EmployeeDeductEntry> empdeductlist = projectList[idx].TheEmployeeDeductEntryList;
                        string employees = string.Empty;
                        // Joins the names of the employees credited on the service with '、'. Names
                        // A, B and C give "A、B、C", a single name gives just that name, and no
                        // entries give an empty string.
                        for (int i = 0; i < empdeductlist.Count; i++)
                        {
                            if (i == empdeductlist.Count - 1)
                                employees = employees + empdeductlist[i].SubDeductEntry.Name;
                            else
                                employees = employees + empdeductlist[i].SubDeductEntry.Name + "、";
                        }

                        // name|memo|employees followed by "|||||" gives eight fields ending in an
                        // empty one, which the check label appended later fills, as for goods rows.
                        str = projectList[idx].Name + "|"
                            + projectList[idx].GetOwnEntry().Memo + "|"
                            + employees
                            + "|||||";
                        strlist.Add(str);
                    }



                    // Goods rows carry only the name plus seven separators, eight fields in all.
                    // Their schedule and inspection columns stay empty apart from any check label
                    // appended next.
                    foreach (GoodsSaleEntry entry in theWork.GoodsList)
                    {
                        strlist.Add(entry.Name + "|||||||");
                    }


                    // Places each check label exactly once. With more than five rows, rows 0–4 get
                    // a label and the rest get nothing. With five or fewer, existing rows take
                    // labels in order and blank rows ("|||||||" plus a label) are added. Two rows
                    // become five, with labels 2–4 on the new rows; zero rows become five blank
                    // labelled rows.
                    if (strlist.Count > 5)
                    {
                        for (int i = 0; i < strlist.Count; i++)
                        {
                            if (i < 5)
                                strlist[i] = strlist[i] + verification[i];
                            else
                                strlist[i] = strlist[i] + "";
                        }
                    }
                    else
                    {
                        int rowCount = strlist.Count;

                        for (int i = 0; i < 5; i++)
                        {
                            if (i < rowCount)
                                strlist[i] = strlist[i] + verification[i];
                            else
                            {
                                strlist.Add("|||||||" + verification[i]);
                            }
                        }
                    }


                    // Title carries four extra labels for mileage, work time, supervisor
                    // acceptance and pre-inspection, printed with no values.
                    printerSet.Title = new string[4]{ "行驶里程数:","施工时间","主管验收",
                    "车况预检:"};

                    // Eight footer entries, three of them empty, holding the consent line, the
                    // valuables notice, the completion note and two signature labels.
                    Title = new string[8] {
               "已确认施工项目、规格及车辆预检情况同意施工", 
               "客户签字:","",
               "重要提示：施工车内请勿存放贵重物品",
               "＊已确认施工完成车内物品齐全",
               "客户签字:","","" 
              };


                    printerSet.ButtomHeader = Title;

                    printerSet.CompanyName = dreport.ReportName;
                    printerSet.PrintContext = strlist;
                    printerSet.IsTableButtom = false;
                    // Four footer widths, 50+20+0+30 = 100, with the third slot given zero width.
                    printerSet.ButtonsColWidth = new int[4]{50,20,0,30};
                    printerSet.RowSpacing = 30;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.详细;
                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                #endregion

                else if (model.Equals("派工单小票模板"))
                {
                    // The dispatch ticket fills a DisSmallTicketModelHeader from the dispatch
                    // report and passes it, with the rows and printerSet, to SmallTicketPrintModel
                    // instead of PrintModel.
                    DisSmallTicketModelHeader ticketHeader = new DisSmallTicketModelHeader();
                        // The company font size read from ReportName field 5 is truncated to an
                        // int here, so 14.7 becomes 14.
                        ticketHeader.CompanyFontSize =(int)printerSet.CompanyFontSize;
                        ticketHeader.CompanyName=dreport.ReportName;//公司名称
                        ticketHeader.CarCardsNumber=dreport.CarNumber;//车牌号
                        ticketHeader.Members=dreport.MemberNo;//会员卡号
                        // The member balance is rounded to two decimals before narrowing to float,
                        // so 12.3456 is stored as 12.35.
                        ticketHeader.Money=(float)Math.Round( dreport.MemberMoney,2);//会员卡金额
                        ticketHeader.OderNumber=dreport.WorkId;//单据编号
                        ticketHeader.Operates=dreport.CustomerName;//客户名称
                        ticketHeader.CarName = dreport.CarName;//车名
                        ticketHeader.CustomerMobile= dreport.CustomerMobile;//客户电话
                        ary = dreport.EntryList;
                        // Only the first four columns of each EntryList row are kept:
                        // {"a","b","c","d","e"} becomes "a|b|c|d". EntryList must have at least
                        // four columns, or the indexing throws.
                        for (int idx = 0; idx < ary.GetLength(0); idx++)
                        {
                            string str = string.Empty;
                            for (int col = 0; col < 4; col++)
                            {
                                if (col == 3)
                                    str = str + ary[idx, col];
                                else
                                    str = str + ary[idx, col] + "|";
                            }
                            strlist.Add(str); 
                        }
                        // The car-condition text goes in as the last argument, alongside the rows
                        // and header.
                        SmallTicketPrintModel sm = new SmallTicketPrintModel(strlist, ticketHeader, printerSet,isPrint,dreport.CarInfo);
                }
                else
                {
                    // Unknown dispatch template name: prompt and stop.
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else
            {
                MessageBox.Show("请先设置打印派工单模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 工单小票
        /// </summary>
        /// <param name="theWork">工单</param>
        public static void WorkOrderReceipt(WorkOrder theWork, bool isPrint)
        {
            // As with the other work-order documents, there is no sample work order for preview.
            if (theWork == null)
            {
                MessageBox.Show("没有要打印的工单");
                return;
            }
            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "工单小票")
                        {
                            model = InitReportInit(printerSet, table, theWork.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                IList<string> strlist = new List<string>();

                // ReceiptReport feeds both templates. The second template also looks up the member
                // card by the report's member number.
                ReceiptReport report = ReceiptReport.GetReceiptReport(theWork);


                #region 工单小票模板
                // Generic receipt: a SmallTicketModelHeader plus every EntryList column joined per
                // row, passed to SmallTicketPrintModel with the report's total cast to float.
                if (model.Equals("工单小票通用模板"))
                {
                    SmallTicketModelHeader ticketHeader = new SmallTicketModelHeader();
                    ticketHeader.CompanyFontSize = (int)printerSet.CompanyFontSize;
                    ticketHeader.CompanyName = report.ReportName;
                    ticketHeader.CarCardsNumber = report.CarNumber;
                    ticketHeader.Members = report.MemberNo;
                    ticketHeader.Money = (float)Math.Round(report.CardMoney, 2);
                    ticketHeader.OderNumber = report.WorkId;
                    ticketHeader.Operates = report.CustomerName;

                    string[,] ary = report.EntryList;
                    for (int idx = 0; idx < ary.GetLength(0); idx++)
                    {
                        string str = string.Empty;
                        for (int col = 0; col < ary.GetLength(1); col++)
                        {
                            if (col == ary.GetLength(1) - 1)
                                str = str + ary[idx, col];
                            else
                                str = str + ary[idx, col] + "|";
                        }
                        strlist.Add(str);
                    }
                    SmallTicketPrintModel sm = new SmallTicketPrintModel(strlist, ticketHeader, printerSet, isPrint,(float)report.SumMoney);
                }
                #endregion


                #region 模板一
                else if (model.Equals("模板一"))
                {
                    printerSet.CompanyName = report.ReportName;

                    // Money is read from the looked-up card with no null check, so this template
                    // needs the member number to resolve to a card.
                    MemberCard Member = MemberCard.GetMemberCardByNumber(report.MemberNo);


                    // Eight header fields, with empty strings at positions 3 and 5 as spacers and
                    // the date printed without a label.
                    string[] Title = new string[8]{"单号:"+report.WorkId,
                       DateTime.Now.ToShortDateString(),
                       "客户姓名:"+report.CustomerName,"",
                       "车牌号:"+report.CarNumber,"",
                       "会员:"+report.MemberNo ,
                       "卡金额:"+(float)Math.Round(Member.Money ,2) };
                    printerSet.PrintHeader = Title;

                    TableHeader th1 = new TableHeader();
                    th1.Percent = 35;
                    th1.TableHeaderContext = "项目/商品";

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 12;
                    th2.TableHeaderContext = "数量";

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 15;
                    th3.TableHeaderContext = "单价";

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 20;
                    th4.TableHeaderContext = "小计";

                    IList<TableHeader> tableth = new List<TableHeader>();
                    tableth.Add(th1);
                    tableth.Add(th2);
                    tableth.Add(th3);
                    tableth.Add(th4);
                    printerSet.PrintTableHeader = tableth;

                    string[,] ary = report.EntryList;

                    // The card is fetched again for its preference-project list, which feeds the
                    // remaining-count lines below.
                    MemberCard memberCard = MemberCard.GetMemberCardByNumber(report.MemberNo);
                    PreferenceProjectEntryList thepreferenceproject = memberCard.PreferenceProjectList;

                    for (int i = 0; i < ary.GetLength(0); i++)
                    {

                        string str = string.Empty;

                        for (int j = 0; j < ary.GetLength(1); j++)
                        {

                            if (j == ary.GetLength(1) - 1)
                            {
                                str = str + ary[i, j];
                            }
                            else
                            {
                                str = str + ary[i, j] + "|";
                            }

                        }

                        strlist.Add(str);

                    }


                    printerSet.PrintContext = strlist;


                    printerSet.IsCol = 3;
                    printerSet.RowSpacing = 12;

                    // One line per preference project, giving its name and remaining count: a
                    // project "X" with Number 3 gives "X:剩余3次". An empty list gives an empty
                    // array, while PrintCord is still set to true.
                    string[] cord = new string[thepreferenceproject.Count];
                    for (int i = 0; i < thepreferenceproject.Count; i++)
                    {
                        cord[i] = thepreferenceproject[i].Name + ":剩余" + thepreferenceproject[i].Number + "次";
                    }

                    printerSet.PrintCord = true;
                    printerSet.CordCount = cord;
                    // SmallTicketPrint receives printerSet and the report total as float. The
                    // ticket layout comes from the IsCol 3 and RowSpacing 12 set above.
                    SmallTicketPrint sm = new SmallTicketPrint(printerSet, isPrint, (float)report.SumMoney);
                }
                #endregion


                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置工单小票模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 采购入库单
        /// </summary>
        /// <param name="theGoods"></param>
        public static void StockWorkOrderReceipt(GoodsStock theGoods, bool isPrint)
        {
            IList<string> ret = new List<string>();
            // Only a null document triggers the sample. There is no IsValid test here, unlike the
            // sales return.
            if (theGoods == null)
            {
                if (!isPrint)
                {
                    ret.Add("成品仓库|A001|1234|座垫|个|1|300.5|300.5");
                    theGoods = GoodsStock.NewGoodsStock();
                    theGoods.WorkId = "GB-2009-04-13";
                    theGoods.SettleType = EPaySettleType.现金;
                    theGoods.OptPerson = "系统管理员";
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "采购入库单")
                        {
                            model = InitReportInit(printerSet, table, theGoods.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                #region
                if (model.Equals("采购入库单模板"))
                {
                    string[] Title;
                    // Prepaid-card purchases add the advance amount as a sixth header field.
                    if (theGoods.SettleType == EPaySettleType.预付卡)
                    {
                        Title = new string[6] {
                    "单据编号:"+theGoods.WorkId, 
                    "商品总金额:"+theGoods.TotalMoney.ToString(), 
                    "时间:"+theGoods.CreatTime.ToShortDateString(),
                    "结算方式:"+theGoods.SettleType.ToString(), 
                    "供货商:"+theGoods.CustomerName,
                     "预付金额:"+theGoods.AdvanceMoney
                    };


                        printerSet.PrintHeader = Title;
                    }
                    else
                    {

                        Title = new string[5] {
                    "单据编号:"+theGoods.WorkId, 
                    "商品总金额:"+theGoods.TotalMoney.ToString(), 
                    "时间:"+theGoods.CreatTime.ToShortDateString(),
                    "结算方式:"+theGoods.SettleType.ToString(), 
                    "供货商:"+theGoods.CustomerName  };

                        printerSet.PrintHeader = Title;

                    }



                    // Column widths 15+10+10+25+8+8+10+14 = 100. Unlike the sales return, quantity
                    // comes before unit price here.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 15;
                    th1.TableHeaderContext = "进货仓库";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "商品编号";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 10;
                    th3.TableHeaderContext = "商品条码";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 25;
                    th4.TableHeaderContext = "商品名称";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 8;
                    th5.TableHeaderContext = "单位";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 8;
                    th6.TableHeaderContext = "数量";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 10;
                    th7.TableHeaderContext = "单价";
                    tabtitle.Add(th7);

                    TableHeader th8 = new TableHeader();
                    th8.Percent = 14;
                    th8.TableHeaderContext = "金额";
                    tabtitle.Add(th8);

                    printerSet.PrintTableHeader = tabtitle;

                    // Running totals for the subtotal row: quantities add up as float, and each
                    // entry's Total adds into a decimal.
                    float totalnumber = 0;
                    decimal totalmoney = 0;
                    GoodsEntryList theGoodsEntryList = theGoods.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // Fields follow the column order: warehouse, code, barcode, name,
                            // unit, quantity, Preference as the price, then Total. TheWarehouse
                            // must be set on each entry.
                            string str = theGoodsEntryList[cnt].TheWarehouse.Name
                                + "|" + theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number.ToString()
                                + "|" + theGoodsEntryList[cnt].Preference.ToString()
                                + "|" + theGoodsEntryList[cnt].Total.ToString()
                                ;

                            ret.Add(str);
                            totalnumber = totalnumber + theGoodsEntryList[cnt].Number;
                            totalmoney = totalmoney + theGoodsEntryList[cnt].Total;
                        }
                    }
                    // The subtotal row is appended even when there are no entries. Its eight
                    // fields are four empties, the label under unit, the quantity sum, an empty
                    // price, and the money total formatted as currency for the current culture.
                    // Entries of 2 and 3 units worth 10 and 15 give "||||小计：|5||" followed by 25
                    // in currency form. The preview sample row is not counted in these sums.
                    ret.Add(string.Format("||||小计：|{0}||{1:C}", totalnumber, totalmoney));

                    printerSet.IsTableButtom = false;

                    Title = new string[4] {
                 "操作员:"+theGoods.OptPerson, 
                 "", "",
                 "经办人:"+theGoods.AgentPerson
                };


                    // The footer shows the operator and the agent person, with two spacers between
                    // them.
                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 2;
                    printerSet.PrintHeaderColWidth = new int[2] { 70, 30 };
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "商品采购单";
                    printerSet.PrintContext = ret;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;
                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                #endregion
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置采购入库单模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 采购退货单
        /// </summary>
        /// <param name="theGoodsReturn"></param>
        public static void CancelMerchandiseWorkOrderReceipt(GoodsStockReturn theGoodsReturn, bool isPrint)
        {
            IList<string> ret = new List<string>();
            if (theGoodsReturn == null)
            {
                if (!isPrint)
                {
                    ret.Add("成品仓库|A001|1234|座垫|个|1|300.5|300.5");
                    theGoodsReturn = GoodsStockReturn.NewGoodsStockReturn();
                    theGoodsReturn.WorkId = "GB-2009-04-13";
                    theGoodsReturn.SettleType = EPaySettleType.现金;
                    theGoodsReturn.OptPerson = "系统管理员";
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "采购退货单")
                        {
                            model = InitReportInit(printerSet, table, theGoodsReturn.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                #region
                if (model.Equals("采购退货单模板"))
                {
                    string[] Title;
                    // Prepaid-card returns add the advance amount as a sixth header field; other
                    // settlement types show five.
                    if (theGoodsReturn.SettleType == EPaySettleType.预付卡)
                    {
                        Title = new string[6] {
                    "单据编号:"+theGoodsReturn.WorkId, 
                    "商品总金额:"+theGoodsReturn.GoodsMoney.ToString(), 
                    "时间:"+theGoodsReturn.CreatTime.ToShortDateString(),
                    "结算方式:"+theGoodsReturn.SettleType.ToString(), 
                    "供货商:"+theGoodsReturn.CustomerName,
                     "预付金额:"+theGoodsReturn.AdvanceMoney
                    };


                        printerSet.PrintHeader = Title;
                    }
                    else
                    {

                        Title = new string[5] {
                    "单据编号:"+theGoodsReturn.WorkId, 
                    "商品总金额:"+theGoodsReturn.GoodsMoney.ToString(), 
                    "时间:"+theGoodsReturn.CreatTime.ToShortDateString(),
                    "结算方式:"+theGoodsReturn.SettleType.ToString(), 
                    "供货商:"+theGoodsReturn.CustomerName  };

                        printerSet.PrintHeader = Title;

                    }



                    // Same widths as the purchase receipt, with an outgoing-warehouse first column
                    // and quantity before price.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 15;
                    th1.TableHeaderContext = "出货仓库";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "商品编号";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 10;
                    th3.TableHeaderContext = "商品条码";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 25;
                    th4.TableHeaderContext = "商品名称";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 8;
                    th5.TableHeaderContext = "单位";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 8;
                    th6.TableHeaderContext = "数量";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 10;
                    th7.TableHeaderContext = "单价";
                    tabtitle.Add(th7);

                    TableHeader th8 = new TableHeader();
                    th8.Percent = 14;
                    th8.TableHeaderContext = "金额";
                    tabtitle.Add(th8);

                    printerSet.PrintTableHeader = tabtitle;
                    GoodsStockReturnEntryList theGoodsEntryList = theGoodsReturn.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // The price comes from StockPreference. Unlike the purchase receipt,
                            // no subtotal row is added.
                            string str = theGoodsEntryList[cnt].stockWarehouse.Name
                                + "|" + theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number.ToString()
                                + "|" + theGoodsEntryList[cnt].StockPreference.ToString()
                                + "|" + theGoodsEntryList[cnt].Total.ToString();

                            ret.Add(str);
                        }
                    }

                    // IsCol is set to 5 here; the purchase receipt leaves it unset.
                    printerSet.IsCol = 5;

                    Title = new string[4] {
                 "操作员:"+theGoodsReturn.OptPerson, 
                 "", "",
                 "经办人:" 
                };


                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 2;
                    printerSet.PrintHeaderColWidth = new int[2] { 70, 30 };
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "采购退货单";
                    printerSet.PrintContext = ret;

                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                #endregion
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置采购退货单模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 应付帐款
        /// </summary>
        /// <param name="thePayment"></param>
        public static void AccountPayableWorkOrderReceipt(PaymentOrderSettle thePayment, bool isPrint)
        {
            IList<string> ret = new List<string>();
            // Preview without a settlement uses a six-field sample row, one field per settlement
            // column, and a new settlement that has only an ID and an operator.
            if (thePayment == null)
            {
                if (!isPrint)
                {
                    ret.Add("示例供应商|FK-200810-0001|2009-05-01|2000|2000|0");
                    thePayment = PaymentOrderSettle.NewPaymentOrderSettle();
                    thePayment.WorkId = "GB-2009-04-13";
                    thePayment.OptPerson = "系统管理员";
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "应付帐款")
                        {
                            model = InitReportInit(printerSet, table, thePayment.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                #region
                if (model.Equals("应付帐款模板"))
                {

                    string[] Title;


                    // The header shows the payable, paid and discount totals from the settlement
                    // object itself, and today's date rather than a document date.
                    Title = new string[6] {
                    "单据编号:"+thePayment.WorkId, 
                    "应付总金额:"+thePayment.SumTotaleMoney, 
                    "时间:"+DateTime.Now.ToShortDateString(),
                    "实付总金额:"+thePayment.TotalMoney, 
                    "消费客户:"+thePayment.CustomerName,
                     "优惠总金额:"+thePayment.PrefTotaleMoney.ToString()
                    
                 };

                    printerSet.PrintHeader = Title;

                    // Six columns at 20+15+20+15+15+15 = 100.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 20;
                    th1.TableHeaderContext = "客户";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "单据编号";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 20;
                    th3.TableHeaderContext = "日期";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 15;
                    th4.TableHeaderContext = "未付款金额";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 15;
                    th5.TableHeaderContext = "本次付款金额";
                    tabtitle.Add(th5);


                    TableHeader th6 = new TableHeader();
                    th6.Percent = 15;
                    th6.TableHeaderContext = "本次优惠金额";
                    tabtitle.Add(th6);


                    printerSet.PrintTableHeader = tabtitle;

                    PaymentOrderSettleEntryList theGoodsEntryList = thePayment.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // One row per settled document: customer, document number, creation
                            // time, unpaid amount, amount paid now and discount now. CreatTime
                            // prints through its default ToString.
                            string str = theGoodsEntryList[cnt].CustomerName
                                + "|" + theGoodsEntryList[cnt].WorkId
                                + "|" + theGoodsEntryList[cnt].CreatTime
                                + "|" + theGoodsEntryList[cnt].NotPayMoney
                                + "|" + theGoodsEntryList[cnt].PaymentMoney.ToString()
                                + "|" + theGoodsEntryList[cnt].PreferenMoney.ToString();

                            ret.Add(str);
                        }
                    }

                    Title = new string[4] {
                 "操作员:"+thePayment.OptPerson, 
                 "", "",
                 "经办人:" 
                };


                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 2;
                    printerSet.PrintHeaderColWidth = new int[2] { 70, 30 };
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "付款单";
                    printerSet.PrintContext = ret;

                    // IsTableButtom is true and the 结算 model type is used, but this method assigns
                    // no TableButtomHeader.
                    printerSet.IsTableButtom = true;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.结算;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                #endregion
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置应付帐款模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 应收帐款
        /// </summary>
        /// <param name="thePayment"></param>
        public static void AccountReceivableWorkOrderReceipt(PaymentReceiving thePayment, bool isPrint)
        {
            IList<string> ret = new List<string>();
            // Preview without a receipt mirrors the payable case: the same six-field sample row
            // and a new receipt with only an ID and an operator.
            if (thePayment == null)
            {
                if (!isPrint)
                {
                    ret.Add("示例供应商|FK-200810-0001|2009-05-01|2000|2000|0");
                    thePayment = PaymentReceiving.NewPaymentReceiving();
                    thePayment.WorkId = "GB-2009-04-13";
                    thePayment.OptPerson = "系统管理员";
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "应收帐款")
                        {
                            model = InitReportInit(printerSet, table, thePayment.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                #region
                if (model.Equals("应收帐款模板"))
                {
                    // The header holds the receivable, received and discount totals, and today's
                    // date.
                    string[] Title = new string[6] {
                    "单据编号:"+thePayment.WorkId, 
                    "应收总金额:"+thePayment.SumTotaleMoney, 
                    "时间:"+DateTime.Now.ToShortDateString(),
                    "实收总金额:"+thePayment.TotalMoney, 
                    "消费客户:"+thePayment.CustomerName,
                     "优惠总金额:"+thePayment.PrefTotaleMoney.ToString()
                    
                 };

                    printerSet.PrintHeader = Title;

                    // Same six-column layout as the payable settlement, labelled for receipts.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 20;
                    th1.TableHeaderContext = "消费客户";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "单据编号";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 20;
                    th3.TableHeaderContext = "日期";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 15;
                    th4.TableHeaderContext = "未收款金额";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 15;
                    th5.TableHeaderContext = "本次收款金额";
                    tabtitle.Add(th5);


                    TableHeader th6 = new TableHeader();
                    th6.Percent = 15;
                    th6.TableHeaderContext = "本次优惠金额";
                    tabtitle.Add(th6);


                    printerSet.PrintTableHeader = tabtitle;

                    PaymentReceivingEntryList theGoodsEntryList = thePayment.TheGoodsEntryList;
                    // No Count guard is needed: the for loop runs zero times on an empty list,
                    // which has the same effect as the guarded loops elsewhere.
                    for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                    {

                        string str = theGoodsEntryList[cnt].CustomerName
                            + "|" + theGoodsEntryList[cnt].WorkId
                            + "|" + theGoodsEntryList[cnt].CreatTime
                            + "|" + theGoodsEntryList[cnt].NotPayMoney
                            + "|" + theGoodsEntryList[cnt].PaymentMoney.ToString()
                            + "|" + theGoodsEntryList[cnt].PreferenMoney.ToString();

                        ret.Add(str);

                    }

                    Title = new string[4] {
                 "操作员:"+thePayment.OptPerson, 
                 "", "",
                 "经办人:" 
                };


                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 2;
                    printerSet.PrintHeaderColWidth = new int[2] { 70, 30 };
                    // Apart from its title and labels, the receivable page is set up exactly like
                    // the payable one.
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "收款结算单";
                    printerSet.PrintContext = ret;

                    printerSet.IsTableButtom = true;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.结算;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                #endregion
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置应收帐款模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 会员办理单
        /// </summary>
        /// <param name="theMember"></param>
        public static void MemberCardReceipt(MemberCardAdd theMember, bool isPrint)
        {
            IList<string> ret = new List<string>();
            // Preview without a card uses a fresh MemberCardAdd with no fields filled in. A sample
            // project row is added later only if its project list is empty.
            if (theMember == null)
            {
                if (!isPrint)
                {
                    theMember = MemberCardAdd.NewMemberCardAdd();
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "会员办理")
                        {
                            model = InitReportInit(printerSet, table, theMember.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                // The project list and the heading are shared by both templates below.
                PreferenceProjectEntryList thepreferenceproject = theMember.PreferenceProjectList;

                printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "会员办理凭证";

                if (model.Equals("会员办理模板"))
                {
                    // TheCategory may be null, so the card type falls back to an empty string. The
                    // amount uses C2 formatting, currency with two decimals in the current
                    // culture.
                    string[] Title = new string[8] {
                 "会员编号:"+theMember.MemberNumber, 
                 string.Format("会员卡:{0}",theMember.TheCategory==null? string.Empty:theMember.TheCategory.Name), 
                 string.Format("会员级别:{0}", theMember.LevelName),
                 "卡起效期:"+theMember.CreatTime,
                 "卡终止期:"+theMember.EndValid,
                 string.Format("持卡客户:{0}", theMember.CustomerName),
                 "办卡金额:"+theMember.Money.ToString("C2"),
                 string.Format("客户电话:{0}", theMember.CustomerMobile)
                };
                    printerSet.PrintHeader = Title;

                    // Eight columns at 10+20+10+10+10+10+15+15 = 100.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "项目编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 20;
                    th2.TableHeaderContext = "项目名称";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 10;
                    th3.TableHeaderContext = "单价";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "设定次数";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 10;
                    th5.TableHeaderContext = "折扣率";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 10;
                    th6.TableHeaderContext = "执行价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 15;
                    th7.TableHeaderContext = "原总价";
                    tabtitle.Add(th7);

                    TableHeader th8 = new TableHeader();
                    th8.Percent = 15;
                    th8.TableHeaderContext = "会员总价";
                    tabtitle.Add(th8);

                    printerSet.PrintTableHeader = tabtitle;
                    if (thepreferenceproject.Count > 0)
                    {
                        // Eight fields per project, in column order: code, name, price, set count,
                        // rate, member price, original total and member total.
                        for (int cnt = 0; cnt < thepreferenceproject.Count; cnt++)
                        {
                            string str = thepreferenceproject[cnt].Encoding
                                + "|" + thepreferenceproject[cnt].Name
                                + "|" + thepreferenceproject[cnt].Price
                                + "|" + thepreferenceproject[cnt].Number
                                + "|" + thepreferenceproject[cnt].Rate
                                + "|" + thepreferenceproject[cnt].Preference
                                + "|" + thepreferenceproject[cnt].OldTotal
                                + "|" + thepreferenceproject[cnt].Total;
                            ret.Add(str);
                        }
                    }

                    // In preview, an empty project list gets one sample row so the layout can be
                    // seen. When printing, an empty list produces no rows.
                    if (!isPrint)
                    {
                        if (thepreferenceproject.Count == 0)
                        {
                            ret.Add("A001|测试|100|10|1.00|100|100|100");
                        }
                    }

                    // The footer shows the enterprise address and telephone from the current
                    // configuration, then a signature label.
                    Title = new string[4] {
                 "地址:"+Business.BusinessObject.安全.Config.CurEnterprise.Address, "",
                     "电话:"+Business.BusinessObject.安全.Config.CurEnterprise.Telephone,  "签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 3;
                    printerSet.PrintHeaderColWidth = new int[3] { 40, 30, 30 };
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else if (model.Equals("会员办理小票"))
                {
                    // The ticket header has five fields and reads MemberLevelName, where the full
                    // template reads LevelName.
                    printerSet.PrintHeader = new string[5] {
                        "会员编号:"+theMember.MemberNumber, 
                        "开卡日期:"+theMember.CreatTime.ToShortDateString(), 
                        "会员级别:"+theMember.MemberLevelName,
                     "终止日期:"+theMember.EndValid,
                     "持卡客户:"+theMember.CustomerName
                };

                    TableHeader th1 = new TableHeader();
                    th1.Percent = 42;
                    th1.TableHeaderContext = "项目名称";


                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "数量";

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 15;
                    th3.TableHeaderContext = "单价";

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 20;
                    th4.TableHeaderContext = "小计";

                    IList<TableHeader> tbheader = new List<TableHeader>();

                    tbheader.Add(th1);

                    tbheader.Add(th2);

                    tbheader.Add(th3);

                    tbheader.Add(th4);

                    printerSet.PrintTableHeader = tbheader;

                    float sum = 0;
                    if (thepreferenceproject.Count > 0)
                    {
                        for (int i = 0; i < thepreferenceproject.Count; i++)
                        {
                            // Ticket rows print the name, count, member price and member total.
                            string str = thepreferenceproject[i].Name + "|" + thepreferenceproject[i].Number + "|"
                                + thepreferenceproject[i].Preference + "|" + thepreferenceproject[i].Total;

                            // sum adds each project's OldTotal while the rows print Total.
                            // Projects with OldTotal 100 and 50 and Total 80 and 40 give a ticket
                            // total of 150. With no projects sum stays 0, including in preview
                            // with the sample row.
                            sum += (float)thepreferenceproject[i].OldTotal;

                            ret.Add(str);
                        }
                    }


                    if (!isPrint)
                    {
                        if (thepreferenceproject.Count == 0)
                        {
                            ret.Add("测试|10|10|100");
                        }
                    }

                    printerSet.PrintContext = ret;
                    printerSet.IsCol = 3;
                    printerSet.RowSpacing = 13;

                    // SmallTicketPrint receives sum as its total, with IsCol 3 and RowSpacing 13
                    // as the ticket layout.
                    SmallTicketPrint sma = new SmallTicketPrint(printerSet, isPrint, sum);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置会员办理模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 会员续费
        /// </summary>
        /// <param name="theMember"></param>
        public static void MemberCardPrestoreReceipt(MemberCardPrestore theMember, bool isPrint)
        {
            IList<string> ret = new List<string>();
            // Preview builds a renewal around a new card numbered 11111, in a stored-value
            // category, with an empty-named customer and an end date one year from today as a
            // short date string. These values give the header fields something to read.
            if (theMember == null)
            {
                if (!isPrint)
                {
                    theMember = MemberCardPrestore.NewMemberCardPrestore();
                    theMember.TheMemberCard = MemberCard.NewMemberCard();
                    theMember.TheMemberCard.MemberNumber = "11111";
                    theMember.TheMemberCard.TheCategory = MemberCardCategory.NewMemberCardCategory(EMemberCategory.储值卡, null);
                    theMember.TheMemberCard.OwnCustomer = Customer.NewCustomer("");
                    theMember.TheMemberCard.EndValid = DateTime.Now.AddYears(1).ToShortDateString();
                }
                else
                {
                    MessageBox.Show("没有要打印的续费单据");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "会员续费")
                        {
                            model = InitReportInit(printerSet, table, theMember.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                PreferenceProjectEntryList thepreferenceproject = theMember.PreferenceProjectList;

                printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "会员续费凭证";

                if (model.Equals("会员续费模板"))
                {
                    // The card type is read from TheCategoryName directly, with no fallback like
                    // the issue template's.
                    string[] Title = new string[8] {
                 "会员编号:"+theMember.MemberNumber, 
                 string.Format("会员卡:{0}",theMember.TheCategoryName), 
                 string.Format("会员级别:{0}", theMember.LevelName),
                 "卡起效期:"+theMember.CreatTime,
                 "卡终止期:"+theMember.EndValid,
                 string.Format("持卡客户:{0}", theMember.CustomerName),
                 "续费金额:"+theMember.Money.ToString("C2"),
                 string.Format("客户电话:{0}", theMember.CustomerMobile)
                };
                    printerSet.PrintHeader = Title;

                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "项目编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 20;
                    th2.TableHeaderContext = "项目名称";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 10;
                    th3.TableHeaderContext = "单价";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "设定次数";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 10;
                    th5.TableHeaderContext = "折扣率";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 10;
                    th6.TableHeaderContext = "执行价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 15;
                    th7.TableHeaderContext = "原总价";
                    tabtitle.Add(th7);

                    TableHeader th8 = new TableHeader();
                    th8.Percent = 15;
                    th8.TableHeaderContext = "会员总价";
                    tabtitle.Add(th8);

                    printerSet.PrintTableHeader = tabtitle;
                    if (thepreferenceproject.Count > 0)
                    {
                        for (int cnt = 0; cnt < thepreferenceproject.Count; cnt++)
                        {
                            // Same eight-field project rows as the issue page, in the same column
                            // order.
                            string str = thepreferenceproject[cnt].Encoding
                                + "|" + thepreferenceproject[cnt].Name
                                + "|" + thepreferenceproject[cnt].Price
                                + "|" + thepreferenceproject[cnt].Number
                                + "|" + thepreferenceproject[cnt].Rate
                                + "|" + thepreferenceproject[cnt].Preference
                                + "|" + thepreferenceproject[cnt].OldTotal
                                + "|" + thepreferenceproject[cnt].Total;
                            ret.Add(str);
                        }
                    }

                    if (!isPrint)
                    {
                        if (thepreferenceproject.Count == 0)
                        {
                            ret.Add("A001|测试|100|10|1.00|100|100|100");
                        }
                    }

                    Title = new string[4] {
                 "地址:"+Business.BusinessObject.安全.Config.CurEnterprise.Address, "",
                     "电话:"+Business.BusinessObject.安全.Config.CurEnterprise.Telephone,  "签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 3;
                    printerSet.PrintHeaderColWidth = new int[3] { 40, 30, 30 };
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else if (model.Equals("会员续费小票"))
                {
                    // The renewal ticket header reads LevelName, with the same five fields as the
                    // issue ticket.
                    printerSet.PrintHeader = new string[5] {
                        "会员编号:"+theMember.MemberNumber, 
                        "开卡日期:"+theMember.CreatTime.ToShortDateString(), 
                        "会员级别:"+theMember.LevelName,
                     "终止日期:"+theMember.EndValid,
                     "持卡客户:"+theMember.CustomerName
                };

                    TableHeader th1 = new TableHeader();
                    th1.Percent = 42;
                    th1.TableHeaderContext = "项目名称";


                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "数量";

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 15;
                    th3.TableHeaderContext = "单价";

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 20;
                    th4.TableHeaderContext = "小计";

                    IList<TableHeader> tbheader = new List<TableHeader>();

                    tbheader.Add(th1);

                    tbheader.Add(th2);

                    tbheader.Add(th3);

                    tbheader.Add(th4);

                    printerSet.PrintTableHeader = tbheader;

                    float sum = 0;
                    if (thepreferenceproject.Count > 0)
                    {
                        for (int i = 0; i < thepreferenceproject.Count; i++)
                        {
                            string str = thepreferenceproject[i].Name + "|" + thepreferenceproject[i].Number + "|"
                                + thepreferenceproject[i].Preference + "|" + thepreferenceproject[i].Total;

                            // As on the issue ticket, the total passed on adds OldTotal while each
                            // row prints Total.
                            sum += (float)thepreferenceproject[i].OldTotal;

                            ret.Add(str);
                        }
                    }


                    if (!isPrint)
                    {
                        if (thepreferenceproject.Count == 0)
                        {
                            ret.Add("测试|10|10|100");
                        }
                    }

                    printerSet.PrintContext = ret;
                    printerSet.IsCol = 3;
                    printerSet.RowSpacing = 13;

                    SmallTicketPrint sma = new SmallTicketPrint(printerSet, isPrint, sum);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置会员续费模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 期初库存
        /// </summary>
        /// <param name="theGoods"></param>
        public static void ExpectStockReceipt(GoodsStocktake theGoods, bool isPrint)
        {
            IList<string> ret = new List<string>();
            // Preview falls back to the default warehouse's stocktake, the same lookup Print uses.
            if (theGoods == null)
            {
                if (!isPrint)
                {
                    theGoods = GoodsStocktake.GetGoodsStocktake(WarehouseList.GetWarehouseList().GetDefaultWarehouse());
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "期初库存")
                        {
                            model = InitReportInit(printerSet, table, theGoods.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                // The entry list is read before the template check; only the opening-stock
                // template uses it.
                GoodsStocktakeEntryList theGoodsEntryList = theGoods.TheGoodsEntryList;

                printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "期初库单";

                if (model.Equals("期初库存模板"))
                {
                    // Four header fields over widths 25+22+38+15 = 100. CreatTime and TotaleMoney
                    // print through their default ToString.
                    string[] Title = new string[4] {
                 "单据编号:"+theGoods.WorkId, 
                 "时间:"+theGoods.CreatTime,
                 "库房名:"+theGoods.TheWarehouse.Name,
                 "总金额:"+theGoods.TotaleMoney
                };
                    printerSet.PrintHeader = Title;

                    // Seven columns at 10+10+35+10+10+10+15 = 100.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "商品编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 10;
                    th2.TableHeaderContext = "商品条码";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 35;
                    th3.TableHeaderContext = "商品名称";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "单位";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 10;
                    th5.TableHeaderContext = "库存量";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 10;
                    th6.TableHeaderContext = "成本价";
                    tabtitle.Add(th6);


                    TableHeader th7 = new TableHeader();
                    th7.Percent = 15;
                    th7.TableHeaderContext = "小计";
                    tabtitle.Add(th7);

                    printerSet.PrintTableHeader = tabtitle;

                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {

                            // Seven fields per entry: code, barcode, name, unit, stock quantity,
                            // cost price and subtotal. The preview sample follows the same order,
                            // with 10 × 100 = 1000.
                            string str = theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number
                                + "|" + theGoodsEntryList[cnt].BuyMoney
                                + "|" + theGoodsEntryList[cnt].Total;
                            ret.Add(str);

                        }
                    }

                    if (!isPrint)
                    {
                        if (theGoodsEntryList.Count == 0)
                        {
                            ret.Add("A001|0001|测试|个|10|100|1000");
                        }
                    }

                    Title = new string[4] {
                 "操作员:"+theGoods.OptPerson, 
                 "", "",
                 "签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    // Four header widths for the four header fields.
                    printerSet.PrintHeaderRowCount = 4;
                    printerSet.PrintHeaderColWidth = new int[4] { 25, 22, 38, 15 };
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置期初库存模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 商品调拨
        /// </summary>
        /// <param name="theGoods"></param>
        public static void GoodsRedeployReceipt(GoodsRedeploy theGoods, bool isPrint)
        {
            IList<string> ret = new List<string>();
            if (theGoods == null)
            {
                if (!isPrint)
                {
                    // Preview gets two new warehouses, so the header can read their Name from real
                    // objects.
                    theGoods = GoodsRedeploy.NewGoodsRedeploy();
                    theGoods.WorkId = "GB-200904-0001";
                    theGoods.OriginalityWarehouse = Warehouse.NewWarehouse();
                    theGoods.TargetWarehouse = Warehouse.NewWarehouse();
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "商品调拨")
                        {
                            model = InitReportInit(printerSet, table, theGoods.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                if (model.Equals("商品调拨模板"))
                {
                    // Header fields: number, time, source warehouse and target warehouse. Both
                    // warehouses must be set on a real transfer.
                    string[] Title = new string[4] {
                 "单据编号:"+theGoods.WorkId, 
                 "时间:"+theGoods.CreatTime,
                 "调出仓库:"+theGoods.OriginalityWarehouse.Name,
                 "调入仓库:"+theGoods.TargetWarehouse.Name
                };
                    printerSet.PrintHeader = Title;

                    // Five columns at 10+15+50+10+15 = 100.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "商品编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "商品条码";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 50;
                    th3.TableHeaderContext = "商品名称";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "单位";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 15;
                    th5.TableHeaderContext = "数量";
                    tabtitle.Add(th5);

                    printerSet.PrintTableHeader = tabtitle;
                    GoodsRedeployEntryList theGoodsEntryList = theGoods.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // Five fields per entry: code, barcode, name, unit and quantity.
                            string str = theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number.ToString();
                            ret.Add(str);
                        }
                    }

                    if (!isPrint)
                    {
                        if (theGoodsEntryList.Count == 0)
                        {
                            ret.Add("A001|0001|测试|个|10");
                        }
                    }

                    Title = new string[4] {
                 "操作员:"+theGoods.OptPerson, 
                 "", "",
                 "签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 2;
                    // Two equal header widths of 50.
                    printerSet.PrintHeaderColWidth = new int[2] { 50, 50 };
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "调拨单";
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置商品调拨模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 材料领用
        /// </summary>
        /// <param name="theGoods"></param>
        public static void GoodsInnerReceipt(GoodsInner theGoods, bool isPrint)
        {
            IList<string> ret = new List<string>();
            if (theGoods == null)
            {
                if (!isPrint)
                {
                    // Preview sets only the ID on a new requisition.
                    theGoods = GoodsInner.NewGoodsInner();
                    theGoods.WorkId = "GB-200904-0001";
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "材料领用")
                        {
                            model = InitReportInit(printerSet, table, theGoods.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                if (model.Equals("材料领用模板"))
                {
                    // The header holds only the document number and its time.
                    string[] Title = new string[2] {
                 "单据编号:"+theGoods.WorkId, 
                 "时间:"+theGoods.CreatTime
                };
                    printerSet.PrintHeader = Title;

                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "商品编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "商品条码";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 50;
                    th3.TableHeaderContext = "商品名称";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "单位";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 15;
                    th5.TableHeaderContext = "数量";
                    tabtitle.Add(th5);

                    printerSet.PrintTableHeader = tabtitle;
                    GoodsInnerEntryList theGoodsEntryList = theGoods.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // Five fields per entry, in the same column order as the transfer
                            // documents.
                            string str = theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number.ToString();
                            ret.Add(str);
                        }
                    }

                    if (!isPrint)
                    {
                        if (theGoodsEntryList.Count == 0)
                        {
                            ret.Add("A001|0001|测试|个|10");
                        }
                    }

                    // The footer names the person who issued the requisition and leaves a
                    // signature label for the recipient.
                    Title = new string[4] {
                 "开单人:"+theGoods.OptPerson, 
                 "", "",
                 "领用人签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 3;
                    printerSet.PrintHeaderColWidth = new int[3] { 40, 30, 30 };
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "材料领用单";
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置材料领用模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 商品损溢
        /// </summary>
        /// <param name="theGoods"></param>
        public static void GoodsProfitAndLossReceipt(GoodsProfitAndLoss theGoods, bool isPrint)
        {
            IList<string> ret = new List<string>();
            if (theGoods == null)
            {
                if (!isPrint)
                {
                    // Preview creates a new record for the default warehouse; the header reads
                    // TheWarehouse.Name from it.
                    theGoods = GoodsProfitAndLoss.NewGoodsProfitAndLoss(WarehouseList.GetWarehouseList().GetDefaultWarehouse());
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "商品损溢")
                        {
                            model = InitReportInit(printerSet, table, theGoods.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                if (model.Equals("商品损溢模板"))
                {
                    // Three header fields, laid out with widths 30+40+30 = 100.
                    string[] Title = new string[3] {
                 "单据编号:"+theGoods.WorkId, 
                 "盘点库仓:"+theGoods.TheWarehouse.Name,
                 "时间:"+theGoods.CreatTime
                };
                    printerSet.PrintHeader = Title;

                    // Six columns at 10+15+45+10+10+10 = 100.
                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "商品编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "商品条码";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 45;
                    th3.TableHeaderContext = "商品名称";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "单位";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 10;
                    th5.TableHeaderContext = "库存数量";
                    tabtitle.Add(th5);

                    TableHeader th6 = new TableHeader();
                    th6.Percent = 10;
                    th6.TableHeaderContext = "盘点数量";
                    tabtitle.Add(th6);

                    printerSet.PrintTableHeader = tabtitle;
                    GoodsProfitAndLossEntryList theGoodsEntryList = theGoods.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // Number fills the book-stock column and TakeNumber the counted
                            // column, side by side. The preview sample shows 10 against 9.
                            string str = theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number.ToString()
                                + "|" + theGoodsEntryList[cnt].TakeNumber.ToString();
                            ret.Add(str);
                        }
                    }

                    if (!isPrint)
                    {
                        if (theGoodsEntryList.Count == 0)
                        {
                            ret.Add("A001|0001|测试|个|10|9");
                        }
                    }

                    Title = new string[4] {
                 "操作员:"+theGoods.OptPerson, 
                 "", "",
                 "签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 3;
                    printerSet.PrintHeaderColWidth = new int[3] { 30, 40, 30 };
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "商品损溢单";
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置商品损溢模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 远程商品调拨
        /// </summary>
        /// <param name="theGoods"></param>
        public static void GoodsRemoteRedeployReceipt(GoodsRemoteRedeploy theGoods, bool isPrint)
        {
            IList<string> ret = new List<string>();
            if (theGoods == null)
            {
                if (!isPrint)
                {
                    // Preview sets only the ID. The store names in the header are whatever a new
                    // object holds.
                    theGoods = GoodsRemoteRedeploy.NewGoodsRemoteRedeploy();
                    theGoods.WorkId = "GB-200904-0001";
                }
                else
                {
                    MessageBox.Show("没有要打印的工单");
                    return;
                }
            }

            string model = string.Empty; //模板类型
            PrintSet printerSet = new PrintSet();
            DataSet ds = new DataSet();
            bool hasSettings = false;
            try
            {
                if (File.Exists(Application.StartupPath + "\\ReportSettings.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "\\ReportSettings.xml");
                    foreach (DataTable table in ds.Tables)
                    {
                        if (table.TableName == "远程商品调拨")
                        {
                            model = InitReportInit(printerSet, table, theGoods.Memo);
                            hasSettings = true;
                            break;
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("未找到打印配置文件！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (hasSettings)
            {
                if (model.Equals("远程商品调拨模板"))
                {
                    // The header names the sending and receiving stores rather than warehouses.
                    string[] Title = new string[4] {
                 "单据编号:"+theGoods.WorkId, 
                 "时间:"+theGoods.CreatTime,
                 "调出店名:"+theGoods.OriginalityEnterpriseName,
                 "调入店名:"+theGoods.TargetEnterpriseName
                };
                    printerSet.PrintHeader = Title;

                    List<TableHeader> tabtitle = new List<TableHeader>();
                    TableHeader th1 = new TableHeader();
                    th1.Percent = 10;
                    th1.TableHeaderContext = "商品编号";
                    tabtitle.Add(th1);

                    TableHeader th2 = new TableHeader();
                    th2.Percent = 15;
                    th2.TableHeaderContext = "商品条码";
                    tabtitle.Add(th2);

                    TableHeader th3 = new TableHeader();
                    th3.Percent = 50;
                    th3.TableHeaderContext = "商品名称";
                    tabtitle.Add(th3);

                    TableHeader th4 = new TableHeader();
                    th4.Percent = 10;
                    th4.TableHeaderContext = "商品单位";
                    tabtitle.Add(th4);

                    TableHeader th5 = new TableHeader();
                    th5.Percent = 15;
                    th5.TableHeaderContext = "调拨数量";
                    tabtitle.Add(th5);

                    printerSet.PrintTableHeader = tabtitle;
                    GoodsRemoteRedeployEntryList theGoodsEntryList = theGoods.TheGoodsEntryList;
                    if (theGoodsEntryList.Count > 0)
                    {
                        for (int cnt = 0; cnt < theGoodsEntryList.Count; cnt++)
                        {
                            // Five fields per entry: code, barcode, name, unit and transfer
                            // quantity.
                            string str = theGoodsEntryList[cnt].Encoding
                                + "|" + theGoodsEntryList[cnt].BarCode
                                + "|" + theGoodsEntryList[cnt].Name
                                + "|" + theGoodsEntryList[cnt].Unit
                                + "|" + theGoodsEntryList[cnt].Number.ToString();
                            ret.Add(str);
                        }
                    }

                    if (!isPrint)
                    {
                        if (theGoodsEntryList.Count == 0)
                        {
                            ret.Add("A001|0001|测试|个|10");
                        }
                    }

                    Title = new string[4] {
                 "操作员:"+theGoods.OptPerson, 
                 "", "",
                 "签字:" 
                };

                    printerSet.ButtomHeader = Title;
                    printerSet.PrintHeaderRowCount = 2;
                    printerSet.PrintHeaderColWidth = new int[2] { 50, 50 };
                    // Apart from its store-name header and title, the remote transfer is laid out
                    // like the local transfer.
                    printerSet.CompanyName = Business.BusinessObject.安全.Config.CurEnterprise.Name + "商品远程调拨单";
                    printerSet.PrintContext = ret;
                    printerSet.IsTableButtom = false;
                    printerSet.PrintRemark = true;
                    printerSet.RowSpacing = 30;

                    printerSet.LogoImage = GetImage();
                    printerSet.ModelTypes = ModelType.模板;


                    global::PrintModel.PrintModel pm = new global::PrintModel.PrintModel(printerSet, isPrint);
                }
                else
                {
                    MessageBox.Show("将模板设为默认模板，即可预览！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请先设置远程商品调拨模板！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// 获取logo的图片
        /// </summary>
        /// <returns></returns>
        private static System.Drawing.Image GetImage()
        {
            // The file name comes from the PrintLogoImage app setting and is resolved under the
            // application's startup folder.
            string imageName = "\\" + ConfigurationManager.AppSettings["PrintLogoImage"];
            if (!String.IsNullOrEmpty(imageName))
            {
                try
                {
                    // Any failure to load the image, such as a missing file or an unsupported
                    // format, is caught and yields null. Callers then assign null to LogoImage
                    // instead of failing here.
                    return System.Drawing.Image.FromFile(Application.StartupPath + imageName);
                }
                catch (Exception)
                {
                    return null;
                }

            }
            else
                return null;

        }

        #endregion
    }
}
