-- SQL Server 数据库结构：各 DAL 使用的表及函数 fn_GetDays
CREATE TABLE Net_APP_Config (
    ID int IDENTITY(1,1) PRIMARY KEY,
    WechatAppId varchar(100) NULL,
    WechatAppSecret varchar(100) NULL,
    UmKeyAndroid varchar(100) NULL,
    UmKeyIos varchar(100) NULL,
    QQAppKey varchar(100) NULL,
    QQAppId varchar(100) NULL,
    Status tinyint NULL
)
GO
CREATE TABLE Net_APP_Start (
    ID int IDENTITY(1,1) PRIMARY KEY,
    FirstUrl varchar(1000) NULL,
    IsShowAd int NULL,
    PicUrl varchar(1000) NULL,
    YnCountdown bigint NULL,
    ButtonBackground varchar(100) NULL,
    ButtonPic varchar(100) NULL,
    YnJumpButton bigint NULL,
    ShowMoreLinkvalue varchar(1000) NULL,
    ButtonType bigint NULL,
    ResidenceTime int NULL,
    ButtonText varchar(100) NULL,
    ButtonColor varchar(100) NULL,
    BootView varchar(8000) NULL,
    CreateTime datetime NULL,
    Status int NULL,
    StartTime datetime NULL,
    EndTime datetime NULL
)
GO
CREATE TABLE Net_APP_Version (
    ID int IDENTITY(1,1) PRIMARY KEY,
    AppCode varchar(50) NULL,
    VersionApp int NULL,
    CreateTime datetime NULL,
    AndriodUrl varchar(1000) NULL,
    IosUrl varchar(1000) NULL,
    UpgradeSelect int NULL,
    UpgradeContent varchar(2000) NULL,
    ChannelNumber varchar(100) NULL,
    Status int NULL,
    APPType int NULL
)
GO
CREATE TABLE LANVAREX_API_ReceiveLog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    RequestSerialNo varchar(50) NULL,
    TradeType tinyint NULL,
    TradeCommand varchar(20) NULL,
    TradeDesp varchar(100) NULL,
    ReceiveData text NULL,
    DecodeReceiveBodyData text NULL,
    ResponseData text NULL,
    DecodeResponseBodyData text NULL,
    LocalIP varchar(50) NULL,
    RemoteIP varchar(50) NULL,
    DateTime datetime NULL,
    ResponseTime datetime NULL,
    ResultCode varchar(50) NULL,
    ResultMessage varchar(1000) NULL
)
GO
CREATE TABLE LANVAREX_API_SendList (
    ID int IDENTITY(1,1) PRIMARY KEY,
    CreateTime datetime NULL,
    Status int NULL,
    Api_Input varchar(8000) NULL,
    Api_Target varchar(1000) NULL,
    Api_Token varchar(1000) NULL,
    SendCount int NULL,
    SendKey varchar(1000) NULL,
    PhoneNo varchar(1000) NULL,
    ResultMessage varchar(4000) NULL
)
GO
CREATE TABLE LANVAREX_API_SendLog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    RequestSerialNo varchar(50) NULL,
    TradeType tinyint NULL,
    TradeCommand varchar(200) NULL,
    TradeDesp varchar(100) NULL,
    TargetUrl varchar(200) NULL,
    SendData text NULL,
    DecodeSendBodyData text NULL,
    ResponseData text NULL,
    DecodeResponseBodyData text NULL,
    LocalIP varchar(50) NULL,
    DateTime datetime NULL,
    ResponseTime datetime NULL,
    ResultCode varchar(50) NULL,
    ResultMessage varchar(1000) NULL
)
GO
CREATE TABLE LANVAREX_API_StaticConfig (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Api_Name varchar(100) NULL,
    Api_Input varchar(8000) NULL,
    Api_Target varchar(1000) NULL,
    ResultMessage text NULL,
    ResultCode varchar(4000) NULL,
    SendTime datetime NULL,
    Status int NULL
)
GO
CREATE TABLE SYS_User_Login_Info (
    ID int IDENTITY(1,1) PRIMARY KEY,
    loginname varchar(100) NULL,
    loginpws varchar(100) NULL,
    Token varchar(500) NULL,
    lastTime datetime NULL
)
GO
CREATE TABLE DD_Members (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Mobile varchar(50) NULL,
    LastUpdateTime datetime NULL,
    Status int NULL
)
GO
CREATE TABLE DD_Members_StepLog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    PhoneCode varchar(500) NULL,
    MobileNo varchar(50) NULL,
    StepCount int NULL,
    CCERS decimal(18,4) NULL,
    CarbonCurrency decimal(18,4) NULL,
    AccountDate date NULL,
    CreateTime datetime NULL
)
GO
CREATE TABLE DD_StepCC_Config (
    ID int IDENTITY(1,1) PRIMARY KEY,
    CreateTime datetime NULL,
    StepCount int NULL,
    CCERS decimal(18,4) NULL,
    CarbonCurrency decimal(18,4) NULL,
    Status int NULL
)
GO
CREATE TABLE LANVAREX_Phone_Log (
    ID int IDENTITY(1,1) PRIMARY KEY,
    InsertTime datetime NULL,
    Status tinyint NULL,
    ResultMessage nvarchar(200) NULL,
    MerchantID varchar(20) NULL,
    PhoneNo varchar(50) NULL,
    ClientType tinyint NULL,
    TradeMerchantID varchar(50) NULL,
    LogType tinyint NULL,
    RequestSerialNo varchar(50) NULL,
    Memo nvarchar(200) NULL,
    IP varchar(20) NULL,
    SessionID varchar(50) NULL
)
GO
CREATE TABLE LANVAREX_Phone_MivovexBind (
    ID int IDENTITY(1,1) PRIMARY KEY,
    Memo varchar(500) NULL,
    Status tinyint NULL,
    PhoneNo varchar(50) NULL,
    AccountType tinyint NULL,
    VarID varchar(200) NULL,
    RegSource tinyint NULL,
    UID varchar(200) NULL,
    Gender tinyint NULL,
    ImgUrl varchar(200) NULL,
    InsertTime datetime NULL,
    access_token varchar(500) NULL,
    refresh_token varchar(500) NULL,
    access_token_time datetime NULL,
    access_token_expires_in int NULL,
    js_api_ticket varchar(500) NULL,
    js_api_ticket_time datetime NULL,
    js_api_ticket_expire_in int NULL
)
GO
CREATE TABLE LANVAREX_SMSCode (
    ID int IDENTITY(1,1) PRIMARY KEY,
    TradeType tinyint NULL,
    MobileNo varchar(200) NULL,
    VerifyCode varchar(50) NULL,
    DateTime datetime NULL,
    ExpireTime datetime NULL,
    Status tinyint NULL,
    UseTime datetime NULL,
    ErrorNum int NULL
)
GO
CREATE TABLE SYS_SMSSendList (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SendPhoneNo text NULL,
    SendContent text NULL,
    MaxSendCount int NULL,
    SMSType int NULL,
    IsFixTime int NULL,
    FixTime datetime NULL,
    TaskType int NULL,
    TaskID int NULL,
    FailCount int NULL,
    SmsSign varchar(100) NULL,
    FailMessage varchar(max) NULL,
    TradeCode varchar(100) NULL,
    MerchantID varchar(100) NULL,
    OrderNo varchar(100) NULL,
    SmsTypeID int NULL
)
GO
CREATE TABLE SYS_SMSSendLog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    RequestSerialNo varchar(50) NULL,
    TradeType tinyint NULL,
    Data text NULL,
    ResponseData text NULL,
    LocalIP varchar(20) NULL,
    DateTime datetime NULL,
    ReturnTime datetime NULL,
    ResultCode varchar(50) NULL,
    ResultMessage nvarchar(1000) NULL
)
GO
CREATE TABLE LANVAREX_Page_Router (
    ID int IDENTITY(1,1) PRIMARY KEY,
    RounterKey nvarchar(450) NULL,
    RounterName nvarchar(50) NULL,
    RounterPath nvarchar(max) NULL,
    RounterFrom nvarchar(450) NULL,
    RounterRedirectPath nvarchar(max) NULL,
    RounterStatus tinyint NULL,
    InTime datetime NULL
)
GO
-- 返回从 @BeginTime 当天到 @EndTime 当天（含）的每一天
CREATE FUNCTION fn_GetDays(@BeginTime datetime, @EndTime datetime)
RETURNS TABLE
AS
RETURN
WITH t(days) AS (
    SELECT CAST(@BeginTime AS date)
    UNION ALL
    SELECT DATEADD(DAY, 1, days) FROM t WHERE days < CAST(@EndTime AS date)
)
SELECT days FROM t
GO
