-- Tables of the SQL Server back end (dbType=sql, and dbType=Access on the same implementation):
-- one table per class implementing IRelationDataBase, named after the class, with an identity
-- key id and one column per name in the class's Insert field list.
CREATE TABLE Account (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _AccountType int,
    _Name nvarchar(max),
    _Blank nvarchar(max),
    _BlankAdd nvarchar(max),
    _AccountNumber nvarchar(max),
    _TFN nvarchar(max),
    _Money decimal(18,4),
    IsBase bit,
    _Memo nvarchar(max),
    _NewStat int
);
CREATE TABLE AccountLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _OwnAccount int,
    _OwnAccountName nvarchar(max),
    _docType int,
    _CreatTime datetime,
    _Money decimal(18,4),
    _IsAdd bit,
    _WorkId nvarchar(max),
    _Memo nvarchar(max),
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max),
    _OptPerson nvarchar(max)
);
CREATE TABLE AccountMoneyEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnAccountId int,
    _EnterGuid nvarchar(max),
    _Money decimal(18,4)
);
CREATE TABLE BeautyProject (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _ParentCategory int,
    _Encoding nvarchar(max),
    _Name nvarchar(max),
    _NamePY nvarchar(max),
    _Number real,
    _Price decimal(18,4),
    _Memo nvarchar(max),
    _IsDef bit,
    _OnlyID nvarchar(max)
);
CREATE TABLE BillOptLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _DocumentType int,
    _Stat int,
    _CreatTime datetime,
    _PayMoney decimal(18,4),
    _PrefeMoney decimal(18,4),
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max),
    _PayGUID nvarchar(max),
    _GUID nvarchar(max),
    _LastTicks bigint
);
CREATE TABLE Car (
    id int IDENTITY(1,1) PRIMARY KEY,
    _CarPrefix nvarchar(max),
    _CarNumber nvarchar(max),
    _CarNumbers nvarchar(max),
    _CarCategory int,
    _CarName nvarchar(max),
    _CarColor int,
    _Capacity nvarchar(max),
    _Memo nvarchar(max),
    _RegisterDate datetime,
    _OilChange real,
    _AnnualCheckDate datetime,
    _InsureDate datetime,
    _EngineNumber nvarchar(max),
    _CarBodyNumber nvarchar(max),
    _OwnCustomer int,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _CarImage nvarchar(max),
    _ReceivableMoney decimal(18,4),
    _PayableMoney decimal(18,4),
    _OnlyID nvarchar(max),
    _ParentLeveID nvarchar(max)
);
CREATE TABLE CarCategory (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _Name nvarchar(max),
    _Encoding nvarchar(max),
    _OnlyID nvarchar(max)
);
CREATE TABLE CarName (
    id int IDENTITY(1,1) PRIMARY KEY,
    _Name nvarchar(max)
);
CREATE TABLE CarPlate (
    id int IDENTITY(1,1) PRIMARY KEY,
    _Name nvarchar(max),
    _IsDef bit
);
CREATE TABLE Company (
    id int IDENTITY(1,1) PRIMARY KEY,
    _Name nvarchar(max),
    _NamePY nvarchar(max),
    _Province nvarchar(max),
    _City nvarchar(max),
    _County nvarchar(max),
    _PostCode nvarchar(max),
    _Address nvarchar(max),
    _LegalPerson nvarchar(max),
    _Telephone nvarchar(max),
    _Mobile nvarchar(max),
    _FaxPhone nvarchar(max),
    _Email nvarchar(max),
    _Web nvarchar(max),
    _QQ nvarchar(max),
    _Memo nvarchar(max),
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _ParentCategory int,
    _Bank nvarchar(max),
    _Account nvarchar(max),
    _TFN nvarchar(max),
    _ReceivableMoney decimal(18,4),
    _PayableMoney decimal(18,4),
    _OnlyID nvarchar(max),
    _ParentLeveID nvarchar(max)
);
CREATE TABLE CompanyCategory (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _ParentCategory int,
    _Encoding nvarchar(max),
    _Name nvarchar(max),
    _OnlyID nvarchar(max)
);
CREATE TABLE CostName (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _Name nvarchar(max),
    _IsLastMonth bit
);
CREATE TABLE CostScript (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _AgentPerson nvarchar(max),
    _SettleTime datetime,
    _SettleAccount int,
    _NewSettleType int,
    _Money decimal(18,4),
    _Name nvarchar(max),
    _Memo nvarchar(max),
    _NewStat int
);
CREATE TABLE CustComplaintesInfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    _ComplaintsDate datetime,
    _WorkNo nvarchar(max),
    _Cust int,
    _CustName nvarchar(max),
    _CarNumbers nvarchar(max),
    _MemberNumber nvarchar(max),
    _Telephone nvarchar(max),
    _Mobile nvarchar(max),
    _QuestContent nvarchar(max),
    _QuestResion nvarchar(max),
    _ResolveMethod nvarchar(max),
    _Precaution nvarchar(max),
    _DealResult nvarchar(max),
    _DealDate datetime,
    _DealFlag nvarchar(max)
);
CREATE TABLE CustVistInfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    _Cust int,
    _VisitMethod nvarchar(max),
    _NextVisitDate datetime,
    _VisitDate datetime,
    _VisitStaff nvarchar(max),
    _VisitContent nvarchar(max)
);
CREATE TABLE Customer (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _Name nvarchar(max),
    _NamePY nvarchar(max),
    _Sex int,
    _TelePhone nvarchar(max),
    _Mobile nvarchar(max),
    _BirthDay datetime,
    _IsLunar bit,
    _Address nvarchar(max),
    _Memo nvarchar(max),
    _QQ nvarchar(max),
    _LicenseNumber nvarchar(max),
    _Rate bigint,
    _CustomerCategory int,
    _OwnCorporation int,
    _ReceivableMoney decimal(18,4),
    _PayableMoney decimal(18,4),
    _OnlyID nvarchar(max),
    _ParentLeveID nvarchar(max)
);
CREATE TABLE CustomerAlertEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    AlertType int,
    IsValid bit,
    AlertExpressions int,
    AlertCondition real,
    AlertUnit int,
    IsSendSms bit,
    SendSmsTime datetime,
    DefaultSend nvarchar(max)
);
CREATE TABLE CustomerAlertItem (
    id int IDENTITY(1,1) PRIMARY KEY,
    _AlertType int,
    _AlertObj nvarchar(max),
    _AlertKey nvarchar(max),
    _AlertKey1 nvarchar(max),
    AlertObjName nvarchar(max),
    Name nvarchar(max),
    CarNumber nvarchar(max),
    Mobile nvarchar(max),
    IsValid bit,
    IsSendSms bit,
    SmsSendTime datetime,
    IsSmsSendStat bit,
    SendSmsContent nvarchar(max),
    IsLunar bit,
    AlterDate datetime,
    _StarAlertTime datetime,
    _EndAlertTime datetime,
    InvDays int,
    ExpireTime datetime
);
CREATE TABLE CustomerCategory (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _ParentCategory int,
    _Name nvarchar(max),
    _Encoding nvarchar(max),
    _OnlyID nvarchar(max)
);
CREATE TABLE CustomerIntegralUser (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _TheMemberCard int,
    _MemberCardNo nvarchar(max),
    _Customer int,
    _CustomerClassType nvarchar(max),
    _CustomerName nvarchar(max),
    _Stat int,
    _Memo nvarchar(max),
    _TatalIntegral bigint
);
CREATE TABLE CustomerIntegralUserEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnIntegralID int,
    _IntergralItem int,
    _UserIntergral bigint,
    _Number int
);
CREATE TABLE CustomerIntegralUserGoodsEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnIntegralID int,
    _TheWarehouse int,
    _IntergralItem int,
    _UserIntergral bigint,
    _BuyMoney decimal(18,4),
    _Number int
);
CREATE TABLE DBVersion (
    id int IDENTITY(1,1) PRIMARY KEY,
    _Version nvarchar(max)
);
CREATE TABLE DeductEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    AssociateEntrGUID nvarchar(max),
    DeductName nvarchar(max),
    DeductType int,
    DeductValue real,
    PerformanceMoney decimal(18,4)
);
CREATE TABLE DepartMent (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _parentDepart int,
    _Encoding nvarchar(max),
    _Name nvarchar(max),
    _OnlyID nvarchar(max)
);
CREATE TABLE DocumentMaxID (
    id int IDENTITY(1,1) PRIMARY KEY,
    DocumentType nvarchar(max),
    WorkId nvarchar(max),
    CreatTime datetime
);
CREATE TABLE Employee (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _Name nvarchar(max),
    _NamePY nvarchar(max),
    _Sex int,
    _TelePhone nvarchar(max),
    _Mobile nvarchar(max),
    _BirthDay datetime,
    _IsLunar bit,
    _Address nvarchar(max),
    _Memo nvarchar(max),
    _Owndepartment int,
    _IdCard nvarchar(max),
    _QQ nvarchar(max),
    _JobDate datetime,
    _DimissionDate datetime,
    _Post nvarchar(max),
    _BorrowMoney decimal(18,4),
    _BaseMoney decimal(18,4),
    _DeductMoney decimal(18,4),
    _OnlyID nvarchar(max)
);
CREATE TABLE EmployeeBorrow (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _BorrowTime datetime,
    _OptPerson nvarchar(max),
    _BorrwEmployee int,
    _SettleAccount int,
    _SettleType int,
    _Money decimal(18,4),
    _IsBorrow bit,
    _Memo nvarchar(max),
    _Stat int
);
CREATE TABLE EmployeeWage (
    id int IDENTITY(1,1) PRIMARY KEY,
    FGuid nvarchar(max),
    FYYYYMM datetime,
    FOughtWage decimal(18,4),
    FPayWage decimal(18,4),
    FIsPay bit,
    FPayDate datetime,
    FPayStaff nvarchar(max),
    PayAccount int,
    SettleType int
);
CREATE TABLE EmployeeWageColumnEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnWageEntryID int,
    theWageCloumn int,
    Money decimal(18,4)
);
CREATE TABLE EmployeeWageEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnWageID int,
    FEmp int,
    _DepartMentName nvarchar(max),
    _Name nvarchar(max),
    FOughtWage decimal(18,4),
    FPayWage decimal(18,4),
    FIsPay bit
);
CREATE TABLE EmployeeWageItem (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _PayTime datetime,
    _Money decimal(18,4),
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max)
);
CREATE TABLE Enterprise (
    id int IDENTITY(1,1) PRIMARY KEY,
    _NewEnterId nvarchar(max),
    _Name nvarchar(max),
    _NamePY nvarchar(max),
    _Province nvarchar(max),
    _City nvarchar(max),
    _County nvarchar(max),
    _PostCode nvarchar(max),
    _Address nvarchar(max),
    _LegalPerson nvarchar(max),
    _Telephone nvarchar(max),
    _Mobile nvarchar(max),
    _FaxPhone nvarchar(max),
    _Email nvarchar(max),
    _Web nvarchar(max),
    _QQ nvarchar(max),
    _Memo nvarchar(max)
);
CREATE TABLE Goods (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _ParentCategory int,
    _OnlyID nvarchar(max),
    _Encoding nvarchar(max),
    _Name nvarchar(max),
    _NamePy nvarchar(max),
    _Brand nvarchar(max),
    _BarCode nvarchar(max),
    _Unit nvarchar(max),
    _MaxLimit real,
    _MinLimit real,
    _BuyPrice decimal(18,4),
    _Price decimal(18,4),
    _Standard nvarchar(max),
    _PNO nvarchar(max),
    _MinDiscont real,
    _BuyNumber bigint,
    _Memo nvarchar(max)
);
CREATE TABLE GoodsCategory (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _ParentCategory int,
    _OnlyID nvarchar(max),
    _Encoding nvarchar(max),
    _Name nvarchar(max)
);
CREATE TABLE GoodsEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnStockID int,
    _OwnGoods int,
    _TheWarehouse int,
    _Name nvarchar(max),
    _Number real,
    _Preference decimal(18,4)
);
CREATE TABLE GoodsInner (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _AgentPerson nvarchar(max),
    _TotaleMoney decimal(18,4),
    _NewStat int,
    _Memo nvarchar(max)
);
CREATE TABLE GoodsInnerEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnInnerID int,
    _OwnGoods int,
    _TheWarehouse int,
    _Name nvarchar(max),
    _Number real,
    _BuyMoney decimal(18,4)
);
CREATE TABLE GoodsInnerLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _StockWare int,
    _CreatDate datetime,
    _OwnGoods int,
    _TheWorkId nvarchar(max),
    _AgentPerson nvarchar(max),
    _BuyMoney decimal(18,4),
    _Number real,
    _Memo nvarchar(max)
);
CREATE TABLE GoodsProfitAndLoss (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _TheWarehouse int,
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _TotaleMoney decimal(18,4),
    _NewStat int,
    _Memo nvarchar(max)
);
CREATE TABLE GoodsProfitAndLossEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    ParentID int,
    _OwnGoods int,
    _Name nvarchar(max),
    _Number real,
    _BuyMoney decimal(18,4),
    _TakeNumber real
);
CREATE TABLE GoodsProfitLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _StockWare int,
    _CreatDate datetime,
    _OwnGoods int,
    _TheWorkId nvarchar(max),
    _BuyMoney decimal(18,4),
    _Number real
);
CREATE TABLE GoodsRedeploy (
    id int IDENTITY(1,1) PRIMARY KEY,
    WorkId nvarchar(max),
    CreatTime datetime,
    OptPerson nvarchar(max),
    _NewStat int,
    OriginalityWarehouseName nvarchar(max),
    OriginalityWarehouse int,
    TargetWarehouse int,
    TargetWarehouseName nvarchar(max),
    Memo nvarchar(max)
);
CREATE TABLE GoodsRedeployEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    ParentID int,
    OwnGoods int,
    TheWarehouse int,
    Name nvarchar(max),
    Number real
);
CREATE TABLE GoodsRedeployLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    OriginalityStockLog int,
    RedeployStockLog int,
    OriginalityWarehouse int,
    RedeployWarehouse int,
    OriginalityWarehouseName nvarchar(max),
    RedeployWarehouseName nvarchar(max),
    TheWorkId nvarchar(max),
    CreatDate datetime,
    OwnGoods int,
    Number real,
    OptPerson nvarchar(max),
    _BuyMoney decimal(18,4)
);
CREATE TABLE GoodsRemoteRedeploy (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    WorkId nvarchar(max),
    MarkWorkId nvarchar(max),
    _CreatTime datetime,
    OptPerson nvarchar(max),
    _Stat int,
    IsRequest bit,
    OtherMoney decimal(18,4),
    _OriginalityWarehouse nvarchar(max),
    OriginalityWarehouseName nvarchar(max),
    _TargetWarehouse nvarchar(max),
    TargetWarehouseName nvarchar(max),
    _OriginalityEnterpriseID nvarchar(max),
    OriginalityEnterpriseName nvarchar(max),
    _TargetEnterpriseID nvarchar(max),
    TargetEnterpriseName nvarchar(max),
    _MakeScriptEnterpriseID nvarchar(max),
    MakeScriptEnterpriseName nvarchar(max),
    Memo nvarchar(max)
);
CREATE TABLE GoodsRemoteRedeployEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    ParentID int,
    _GUID nvarchar(max),
    _LastTicks bigint,
    OwnGoods int,
    TheWarehouse int,
    Name nvarchar(max),
    Number real,
    BuyMoney decimal(18,4)
);
CREATE TABLE GoodsRemoteRedeployInfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnParentLog nvarchar(max),
    OwnGoods nvarchar(max),
    BuyMoney decimal(18,4),
    Number real
);
CREATE TABLE GoodsSaleEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnWorkId nvarchar(max),
    _GUID nvarchar(max),
    _OwnGoods int,
    _ReportItem int,
    _TheWarehouse int,
    _Name nvarchar(max),
    _Price decimal(18,4),
    _Number real,
    _Rate real,
    _Preference decimal(18,4),
    _DeductEmpNameList nvarchar(max),
    _IsAuditOk bit,
    _IsVerify bit,
    _VerifyName nvarchar(max),
    _LastVerifyNumber real,
    _BuyMoney decimal(18,4)
);
CREATE TABLE GoodsSaleLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _StockWare int,
    _CreatDate datetime,
    _OwnGoods int,
    _Name nvarchar(max),
    _TheCompanyClassType nvarchar(max),
    _TheCompany int,
    _CustomerName nvarchar(max),
    _OptPersion nvarchar(max),
    _TheWorkId nvarchar(max),
    _BuyMoney decimal(18,4),
    _Price decimal(18,4),
    _Rate real,
    _Money decimal(18,4),
    _Number real,
    _NoSettleNumber real,
    _ReturnGoodsNumber real,
    _TotalSaleNumber real
);
CREATE TABLE GoodsSaleReturn (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _CustomerClassType nvarchar(max),
    _Customer int,
    _TotaleMoney decimal(18,4),
    _Stat int,
    _Memo nvarchar(max),
    _SettleType int,
    _SettleAccount int,
    _AdvanceMoney decimal(18,4)
);
CREATE TABLE GoodsSaleReturnEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    ParentID int,
    _SaleLog int,
    _Name nvarchar(max),
    _Number real
);
CREATE TABLE GoodsStock (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _AgentPerson nvarchar(max),
    _Customer int,
    _CustomerName nvarchar(max),
    _TotaleMoney decimal(18,4),
    _NewStat int,
    _Memo nvarchar(max),
    _NewSettleType int,
    _SettleAccount int,
    _AdvanceMoney decimal(18,4)
);
CREATE TABLE GoodsStockCollect (
    id int IDENTITY(1,1) PRIMARY KEY,
    _ownGoods int,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _Money decimal(18,4),
    _Number real,
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max)
);
CREATE TABLE GoodsStockLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _StockWare int,
    _CreatDate datetime,
    _ZeroDate datetime,
    _IsZeroNumber bit,
    _OwnGoods int,
    _Name nvarchar(max),
    _TheCompany int,
    _CustomerName nvarchar(max),
    _AgentPerson nvarchar(max),
    _TheWorkId nvarchar(max),
    _Money decimal(18,4),
    _Number real,
    _NoSettleNumber real,
    _ReturnGoodsNumber real,
    _StockNumber real,
    _SaleNumber real,
    _StocktakeNumber real
);
CREATE TABLE GoodsStockReturn (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _Customer int,
    _CustomerName nvarchar(max),
    _TotaleMoney decimal(18,4),
    _NewStat int,
    _Memo nvarchar(max),
    _SettleType int,
    _SettleAccount int,
    _AdvanceMoney decimal(18,4)
);
CREATE TABLE GoodsStockReturnEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnStockReturnID int,
    _StockLog int,
    _Name nvarchar(max),
    _Number real
);
CREATE TABLE GoodsStockReturnLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _StockLog int,
    _StockWare int,
    _CreatDate datetime,
    _OwnGoods int,
    _TheWorkId nvarchar(max),
    _BuyMoney decimal(18,4),
    _Number real
);
CREATE TABLE GoodsStocktake (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _TheWarehouse int,
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _TotaleMoney decimal(18,4),
    _NewStat int,
    _Memo nvarchar(max)
);
CREATE TABLE GoodsStocktakeEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    ParentID int,
    _OwnGoods int,
    _Name nvarchar(max),
    _Number real,
    _BuyMoney decimal(18,4),
    _ReportItem int
);
CREATE TABLE GoodsStorageEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GoodsId bigint,
    _TheWarehouse int
);
CREATE TABLE GoodsStorageTableOfPrice (
    id int IDENTITY(1,1) PRIMARY KEY,
    StorageEntryId bigint,
    Money decimal(18,4),
    Number real
);
CREATE TABLE GoodsUnit (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _Name nvarchar(max)
);
CREATE TABLE MemberCard (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _OwnEnterpriseGuid nvarchar(max),
    _MemberNubmer nvarchar(max),
    _Encoding nvarchar(max),
    _TheCategory int,
    _Level int,
    _OlnyDefine bit,
    _StarValid datetime,
    _EndValid datetime,
    _UsePassWord nvarchar(max),
    _AutoUpdate bit,
    _Money decimal(18,4),
    _UseCount bigint,
    _SumMoney decimal(18,4),
    _OwnCustomer int,
    _Grate bigint,
    _ProjectRate real,
    _GoodsRate real,
    _Memo nvarchar(max),
    _NewStat int
);
CREATE TABLE MemberCardAdd (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _MemberNumber nvarchar(max),
    _TheMemberCard int,
    _Money decimal(18,4),
    _GiveMoney decimal(18,4),
    _Stat int,
    _Memo nvarchar(max),
    _SettleType int,
    _SettleAccount int,
    _AdvanceMoney decimal(18,4)
);
CREATE TABLE MemberCardLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _OwnMemberCard int,
    _OwnMemberCardGuid nvarchar(max),
    _MemberCardNumber nvarchar(max),
    _newDocType int,
    _SettletType int,
    _AdvanceMoney decimal(18,4),
    _CreatTime datetime,
    _IsAdd bit,
    _WorkId nvarchar(max),
    _ProjGUID nvarchar(max),
    _ProjName nvarchar(max),
    _Price decimal(18,4),
    _Number real,
    _Rate real,
    _Preference decimal(18,4),
    _Memo nvarchar(max),
    _CusterName nvarchar(max),
    _OwnCompanyGUID nvarchar(max),
    _OwnCompany nvarchar(max),
    _settAccount int
);
CREATE TABLE MemberCardPrestore (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _MemberNumber nvarchar(max),
    _TheMemberCard int,
    _Money decimal(18,4),
    _GiveMoney decimal(18,4),
    _Stat int,
    _Memo nvarchar(max),
    _SettleType int,
    _SettleAccount int,
    _AdvanceMoney decimal(18,4)
);
CREATE TABLE MemberCategory (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _ParentCategory int,
    _NewOwnCategory int,
    _OlnyDefine bit,
    _Name nvarchar(max),
    _DefLevel int,
    _Memo nvarchar(max)
);
CREATE TABLE MemberIntegral (
    id int IDENTITY(1,1) PRIMARY KEY,
    _StoredValue decimal(18,4),
    _MoneyValue decimal(18,4)
);
CREATE TABLE MemberIntegralItem (
    id int IDENTITY(1,1) PRIMARY KEY,
    IntegralID int,
    _IntergralItemClassType nvarchar(max),
    _IntergralItem int,
    _UserIntergral bigint
);
CREATE TABLE MemberLevel (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _Name nvarchar(max),
    _ProjectRate real,
    _GoodsRate real,
    _LowGrate bigint,
    _UpperGrate bigint
);
CREATE TABLE MemberRateEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _CateGUID nvarchar(max),
    _Level int,
    _rate real,
    _LastTicks bigint
);
CREATE TABLE PaymentEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _NewDocumentType int,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _CustomerClassType nvarchar(max),
    _TheCustomer int,
    _ProjMoney decimal(18,4),
    _GoodsMoney decimal(18,4),
    _OtherMoney decimal(18,4),
    _PayMoney decimal(18,4),
    _PrefeMoney decimal(18,4),
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max),
    _GUID nvarchar(max),
    _LastTicks bigint
);
CREATE TABLE PaymentOrderEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _DocumentType int,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _CustomerClassType nvarchar(max),
    _TheCustomer int,
    _ProjMoney decimal(18,4),
    _GoodsMoney decimal(18,4),
    _OtherMoney decimal(18,4),
    _PayMoney decimal(18,4),
    _PrefeMoney decimal(18,4),
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max),
    _GUID nvarchar(max),
    _LastTicks bigint
);
CREATE TABLE PaymentOrderSettle (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _CustomerClassType nvarchar(max),
    _Customer int,
    _CustomerName nvarchar(max),
    _TotaleMoney decimal(18,4),
    _PrefTotaleMoney decimal(18,4),
    _SetleType int,
    _SettleAccount int,
    _Stat int,
    _Memo nvarchar(max)
);
CREATE TABLE PaymentOrderSettleEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _ownpaymentOrderId int,
    _OwnPayment int,
    _PaymentMoney decimal(18,4),
    _PreferenMoney decimal(18,4)
);
CREATE TABLE PaymentReceiving (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _OptPerson nvarchar(max),
    _CustomerClassType nvarchar(max),
    _Customer int,
    _CustomerName nvarchar(max),
    _TotaleMoney decimal(18,4),
    _PrefTotaleMoney decimal(18,4),
    _SetleType int,
    _SettleAccount int,
    _SettleMember int,
    _Stat int,
    _Memo nvarchar(max)
);
CREATE TABLE PaymentReceivingEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnReceivingID int,
    _OwnPayment int,
    _PaymentMoney decimal(18,4),
    _PreferenMoney decimal(18,4)
);
CREATE TABLE Post (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _Name nvarchar(max)
);
CREATE TABLE PreferenceProjectEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    ParentID nvarchar(max),
    _GUID nvarchar(max),
    _OwnBeautyProject int,
    _Name nvarchar(max),
    _Price decimal(18,4),
    _Number real,
    _Rate real,
    _Preference decimal(18,4),
    _EndDateTime datetime
);
CREATE TABLE ProjectCarMoneyEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _TheBeautyProject int,
    _TheCarCategory int,
    _Money decimal(18,4)
);
CREATE TABLE ProjectCategory (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _ParentCategory int,
    _Encoding nvarchar(max),
    _Name nvarchar(max),
    _LastTicks bigint,
    _IsExchange bit,
    _OnlyID nvarchar(max)
);
CREATE TABLE ProjectDeductEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max),
    DeductDocument int,
    DeductProjectEntryClassType nvarchar(max),
    DeductProjectEntry int,
    deductArticle nvarchar(max),
    DeductSubEntry int,
    DeductSubEntryName nvarchar(max),
    DeductEmployee int,
    DeductEmployeeName nvarchar(max),
    CreatTime datetime,
    DeductMoney decimal(18,4),
    DeductStat int,
    PerformanceMoney decimal(18,4)
);
CREATE TABLE RemoteRedeployLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    WorkId nvarchar(max),
    _WorkGUID nvarchar(max),
    CreatTime datetime,
    EventInfo nvarchar(max),
    OptName nvarchar(max),
    OptWarehouseID nvarchar(max),
    OptWarehouseName nvarchar(max),
    _OriginalityEnterpriseID nvarchar(max),
    OriginalityEnterpriseName nvarchar(max),
    _TargetEnterpriseID nvarchar(max),
    TargetEnterpriseName nvarchar(max),
    _MakeEnterpriseID nvarchar(max),
    MakeEnterpriseName nvarchar(max),
    LogCurStat int
);
CREATE TABLE ReportItem (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _LastTicks bigint,
    _EnterGUID nvarchar(max),
    _EnterName nvarchar(max),
    _WorkGUID nvarchar(max),
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _SettleTime datetime,
    _DocumentType int,
    _Stat int,
    _Name nvarchar(max),
    _OptPerson nvarchar(max),
    _AgentPerson nvarchar(max),
    _MemberCardNo nvarchar(max),
    _VerifyName nvarchar(max),
    _TheMemberCard int,
    _CustomerClassType nvarchar(max),
    _consumpCustomer int,
    _consumpEmployee int,
    _isSelect bit,
    _consumpProjectClassType nvarchar(max),
    _consumpProject int,
    _OptWarehouse int,
    _RedeployWarehouse int,
    _Costs decimal(18,4),
    _Price decimal(18,4),
    _Number real,
    _Rate real,
    _Preference decimal(18,4),
    _AdvanceMoney decimal(18,4),
    _SettleType int,
    _SettleAccount int,
    _Memo nvarchar(max)
);
CREATE TABLE SmsAccount (
    id int IDENTITY(1,1) PRIMARY KEY,
    SmsProvider nvarchar(max),
    AccountId nvarchar(max),
    CellNumber nvarchar(max),
    AccountPwd nvarchar(max),
    SignName nvarchar(max),
    IsVaild bit
);
CREATE TABLE SmsAccountLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    SmsProvider nvarchar(max),
    account int,
    OptName int,
    OptTime datetime,
    Money decimal(18,4),
    Memo nvarchar(max)
);
CREATE TABLE SmsReceive (
    id int IDENTITY(1,1) PRIMARY KEY,
    SmsProvider nvarchar(max),
    ReceiveAccount int,
    Mobile nvarchar(max),
    ReceiveContent nvarchar(max),
    SendTime datetime,
    IsRead bit,
    Memo nvarchar(max)
);
CREATE TABLE SmsSendLog (
    id int IDENTITY(1,1) PRIMARY KEY,
    SmsProvider nvarchar(max),
    SendAccount int,
    Mobiles nvarchar(max),
    SendContent nvarchar(max),
    SendNumber int,
    SendTime datetime,
    IsSend bit,
    CurSelNum int,
    Memo nvarchar(max)
);
CREATE TABLE SysUser (
    id int IDENTITY(1,1) PRIMARY KEY,
    _Name nvarchar(max),
    _PassWord nvarchar(max),
    _TheEmployee int,
    _Role nvarchar(max)
);
CREATE TABLE TalkWorkOrder (
    id int IDENTITY(1,1) PRIMARY KEY,
    CustomerName nvarchar(max),
    TheTalkWorkOrder int
);
CREATE TABLE WageColumn (
    id int IDENTITY(1,1) PRIMARY KEY,
    FGuid nvarchar(max),
    FColumnName nvarchar(max),
    FUseState bit,
    FIsUser bit,
    FCalcFormula nvarchar(max),
    FSortNo float,
    FCanEdit bit
);
CREATE TABLE Warehouse (
    id int IDENTITY(1,1) PRIMARY KEY,
    _GUID nvarchar(max),
    _Encoding nvarchar(max),
    _Name nvarchar(max),
    _WareAmin nvarchar(max),
    _IsHasVerify bit,
    _Memo nvarchar(max)
);
CREATE TABLE WorkOrder (
    id int IDENTITY(1,1) PRIMARY KEY,
    _WorkId nvarchar(max),
    _CreatTime datetime,
    _SettleTime datetime,
    _MemberCardNo nvarchar(max),
    _theMemberCard int,
    _CustomerClassType nvarchar(max),
    _Customer int,
    _CustomerName nvarchar(max),
    _CurCarInfo nvarchar(max),
    _OptPersion nvarchar(max),
    _Memo nvarchar(max),
    _NewStat int,
    _NewConStructStat int,
    _QCResult nvarchar(max),
    _ApprovalResult nvarchar(max),
    _ApprovalStat bit,
    _NewSettleType int,
    _SettleAccount int,
    _TotaleProj decimal(18,4),
    _TotaleStuff decimal(18,4),
    _AdvanceMoney decimal(18,4)
);
CREATE TABLE WorkOrderAlert (
    id int IDENTITY(1,1) PRIMARY KEY,
    ItemGUID nvarchar(max),
    LastDay int,
    ContinueDay int,
    IsSendSms bit,
    IntervalDay int,
    SmsContent nvarchar(max)
);
CREATE TABLE WorkOrderProjectEntry (
    id int IDENTITY(1,1) PRIMARY KEY,
    OwnWorkId nvarchar(max),
    _GUID nvarchar(max),
    _OwnBeautyProject int,
    _ReportItem int,
    _Name nvarchar(max),
    _Price decimal(18,4),
    _Number real,
    _Rate real,
    _Preference decimal(18,4),
    _DeductEmpNameList nvarchar(max),
    _IsAuditOk bit
);
