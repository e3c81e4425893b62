-- Ixbenix database, step 1 of 5: the database, its tables and table types.
-- Run the scripts in db/ in the order of their numbers, e.g. sqlcmd -S . -E -i 01_tables.sql.
-- Dates are datetime2 (dates arrive as 'yyyy-MM-dd HH:mm:ss' text), flags are bit.
IF DB_ID(N'Ixbenix') IS NULL
    CREATE DATABASE Ixbenix;
GO
USE Ixbenix;
GO

-- Countries, languages, money ------------------------------------------------------------
CREATE TABLE dbo.Country (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    IsRounding bit NOT NULL DEFAULT 0,
    IsTss bit NOT NULL DEFAULT 0,
    CountryCode nvarchar(10) NULL,
    CountryCurrency nvarchar(10) NULL,
    DecimalPlace int NOT NULL DEFAULT 2
);
CREATE TABLE dbo.CountryLanguage (
    CountryId int NOT NULL REFERENCES dbo.Country(Id),
    [Key] nvarchar(100) NOT NULL,
    Value nvarchar(max) NULL,
    PRIMARY KEY (CountryId, [Key])
);
CREATE TABLE dbo.Language (
    Id int IDENTITY PRIMARY KEY,
    Window nvarchar(100) NOT NULL,
    Name nvarchar(100) NOT NULL,
    Danish nvarchar(max) NULL,
    English nvarchar(max) NULL,
    German nvarchar(max) NULL,
    Finnish nvarchar(max) NULL,
    Swedish nvarchar(max) NULL,
    Arabic nvarchar(max) NULL,
    Turkish nvarchar(max) NULL,
    Urdu nvarchar(max) NULL
);
CREATE TABLE dbo.Money (
    Id int IDENTITY PRIMARY KEY,
    CountryId int NOT NULL REFERENCES dbo.Country(Id),
    Name nvarchar(50) NOT NULL,
    Value decimal(18,2) NOT NULL,
    IsCoin bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tax (
    Id int IDENTITY PRIMARY KEY,
    CountryId int NOT NULL REFERENCES dbo.Country(Id),
    Name nvarchar(50) NOT NULL,
    [Percent] decimal(5,2) NOT NULL,
    DefaultTax bit NOT NULL DEFAULT 0,
    AccountNo nvarchar(50) NULL
);

-- Computers, company, settings -----------------------------------------------------------
CREATE TABLE dbo.Terminal (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL
);
CREATE TABLE dbo.Computer (
    Id int IDENTITY PRIMARY KEY,
    ComputerName nvarchar(100) NOT NULL UNIQUE,
    PrinterNameA4 nvarchar(255) NULL,
    PrinterNameSmall nvarchar(255) NULL,
    PrinterKitchen nvarchar(255) NULL,
    AutoOpenCashDrowerForCash bit NOT NULL DEFAULT 0,
    AutoOpenCashDrowerForDankort bit NOT NULL DEFAULT 0,
    SerialPortOfBlueTooth nvarchar(50) NOT NULL DEFAULT N'',
    SerialPortOfWeifgt nvarchar(50) NOT NULL DEFAULT N'',
    SerialPortOfLED nvarchar(50) NOT NULL DEFAULT N'',
    WeightName nvarchar(100) NULL,
    AutoWeight bit NOT NULL DEFAULT 0,
    ReceiptSize nvarchar(20) NULL,
    DefaultPrinter bit NOT NULL DEFAULT 0,
    [Type] bit NOT NULL DEFAULT 0,
    Tax bit NOT NULL DEFAULT 1,
    ReceiptFoder nvarchar(255) NULL,
    ShowCustomerDisplay bit NOT NULL DEFAULT 0,
    Dankort bit NOT NULL DEFAULT 0,
    Omsatning bit NOT NULL DEFAULT 0,
    AutoPrintPos bit NOT NULL DEFAULT 0,
    AutoPrintKitchen bit NOT NULL DEFAULT 0,
    TerminalId int NOT NULL DEFAULT 0 REFERENCES dbo.Terminal(Id),
    DataGridSize int NOT NULL DEFAULT 0,
    IsTss bit NOT NULL DEFAULT 0,
    IsSAFT bit NOT NULL DEFAULT 0,
    IsGotTrialVersion bit NOT NULL DEFAULT 0,
    CashDrawerComPort nvarchar(50) NOT NULL DEFAULT N'',
    YomaniReceiptPath nvarchar(255) NULL,
    TouchButtonSize int NOT NULL DEFAULT 0,
    IsMobilePayIntegrated bit NOT NULL DEFAULT 0,
    EvmeBexPosId nvarchar(100) NULL,
    LabelPrinter100mm nvarchar(255) NULL,
    LabelPrinter29mm nvarchar(255) NULL
);
CREATE TABLE dbo.CompanyInformation (
    Id int IDENTITY PRIMARY KEY,
    Navn nvarchar(255) NULL,
    Adresse nvarchar(255) NULL,
    City nvarchar(100) NULL,
    Postnr nvarchar(20) NULL,
    Tlfnr nvarchar(50) NULL,
    Email nvarchar(255) NULL,
    Hjemmeside nvarchar(255) NULL,
    CVR nvarchar(50) NULL,
    Pnr nvarchar(50) NULL,
    Ean nvarchar(50) NULL,
    Banknavn nvarchar(100) NULL,
    Regnr nvarchar(20) NULL,
    Kontonr nvarchar(50) NULL,
    Image varbinary(max) NULL,
    WeightUnit nvarchar(20) NULL,
    VarenrStegkodeModelnr nvarchar(20) NULL,
    KasseAfstemningMedKredit bit NOT NULL DEFAULT 0,
    KasseAfstemningMedBetalGlaeld bit NOT NULL DEFAULT 0,
    Country_Id int NOT NULL DEFAULT 1 REFERENCES dbo.Country(Id),
    EmailPassword nvarchar(255) NULL,
    BackupFolder nvarchar(255) NULL,
    EmailPort int NOT NULL DEFAULT 587,
    SmtpClient nvarchar(255) NULL,
    EmailBody nvarchar(max) NULL,
    FlatPayPortalUserName nvarchar(255) NULL,
    FlatPayPortalPassword nvarchar(255) NULL,
    Number nvarchar(50) NULL,
    Building nvarchar(50) NULL,
    AdditionalAddressDetails nvarchar(255) NULL,
    Region nvarchar(100) NULL,
    CertificatePassword nvarchar(255) NULL,
    CertificateFileName nvarchar(255) NULL,
    AccountantEmail nvarchar(255) NULL,
    PurchaseFolder nvarchar(255) NULL,
    BackupTimerInMinutes int NOT NULL DEFAULT 0,
    TerminalId int NULL,
    PrintKitchen nvarchar(255) NULL,
    Created datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.FunctionLine (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(100) NOT NULL UNIQUE,
    Show bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.VerifoneP400AdminFunction (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    IsActive bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.Dal (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL REFERENCES dbo.Computer(Id),
    ApplicationId int NOT NULL DEFAULT 0,
    ActivationTypeId int NOT NULL DEFAULT 0,
    MotherboardId nvarchar(255) NULL,
    SerialNumber nvarchar(255) NULL,
    [Date] nvarchar(100) NULL,
    ApplicationIdName nvarchar(255) NULL,
    ApplicationKey nvarchar(max) NULL
);
CREATE TABLE dbo.DankortInfo (
    Id int IDENTITY PRIMARY KEY,
    Pc_Id int NOT NULL REFERENCES dbo.Computer(Id),
    [Type] nvarchar(50) NULL,
    Currency nvarchar(10) NULL,
    [Password] nvarchar(100) NULL,
    AuthCode nvarchar(100) NULL,
    Token nvarchar(255) NULL,
    Gratuity nvarchar(50) NULL,
    Fee bit NOT NULL DEFAULT 0,
    Refnr nvarchar(100) NULL,
    Param1 nvarchar(255) NULL,
    KeyEntry bit NOT NULL DEFAULT 0,
    Administration nvarchar(100) NULL,
    FeeAmount decimal(18,2) NOT NULL DEFAULT 0
);
CREATE TABLE dbo.FlatPay (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL REFERENCES dbo.Computer(Id),
    Tid nvarchar(100) NULL,
    GuId nvarchar(100) NULL
);
CREATE TABLE dbo.MobilePay (
    Id int IDENTITY PRIMARY KEY,
    BaseUrl varchar(255) NULL,
    ClientId varchar(255) NULL,
    ClientSecret varchar(255) NULL,
    SubscriptionKey varchar(255) NULL,
    MerchantSerialNumber varchar(100) NULL
);
CREATE TABLE dbo.VexelPay (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL REFERENCES dbo.Computer(Id),
    BaseUrl varchar(255) NULL,
    Tid varchar(100) NULL,
    AuthToken varchar(max) NULL,
    IpAddress varchar(100) NULL,
    Mac varchar(100) NULL
);
CREATE TABLE dbo.WP_WebService (
    Id int IDENTITY PRIMARY KEY,
    Name varchar(100) NOT NULL UNIQUE,
    Link varchar(max) NULL
);
CREATE TABLE dbo.Sweden_PosPlusBase (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL REFERENCES dbo.Computer(Id),
    CashRegisterName varchar(255) NULL,
    BaseUrl varchar(255) NULL,
    CorporateId varchar(100) NULL,
    [User] varchar(100) NULL,
    [Password] varchar(255) NULL,
    AuthToken varchar(max) NULL,
    ApplicationPackage varchar(255) NULL,
    ControlUnitSerial varchar(255) NULL
);
CREATE TABLE dbo.Sweden_PosPlusEventType (
    Id int NOT NULL PRIMARY KEY,
    Name varchar(100) NOT NULL
);
CREATE TABLE dbo.Sweden_PosPlusLog (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL,
    ReceiptNumber int NOT NULL,
    Name varchar(255) NULL,
    Description varchar(max) NULL,
    Sweden_PosPlusEventTypeId int NULL REFERENCES dbo.Sweden_PosPlusEventType(Id),
    RequestModel nvarchar(max) NULL,
    Created datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.FiskalySetting (
    Id int IDENTITY PRIMARY KEY,
    API_KEY nvarchar(255) NULL,
    API_SECRET nvarchar(255) NULL,
    Token nvarchar(max) NULL,
    Tss_Id nvarchar(100) NULL,
    AdminPuk nvarchar(100) NULL,
    Admin_Pin nvarchar(100) NULL,
    BaseUrl nvarchar(255) NULL
);
CREATE TABLE dbo.FiskalyComputerSetting (
    ComputerId int NOT NULL PRIMARY KEY REFERENCES dbo.Computer(Id),
    ClientId varchar(100) NULL
);

-- Users -----------------------------------------------------------------------------------
CREATE TABLE dbo.LoginInfo (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(255) NULL,
    UserName nvarchar(100) NOT NULL UNIQUE,
    [Password] nvarchar(255) NULL,
    [Language] nvarchar(50) NOT NULL DEFAULT N'Danish',
    Email nvarchar(255) NULL,
    PhoneNo nvarchar(50) NULL,
    Note nvarchar(max) NULL,
    IsActive bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.UserRight (
    Id int IDENTITY PRIMARY KEY,
    UserId int NOT NULL REFERENCES dbo.LoginInfo(Id),
    Menu nvarchar(50) NOT NULL,
    Tab1 bit NOT NULL DEFAULT 0,
    Tab2 bit NOT NULL DEFAULT 0,
    Tab3 bit NOT NULL DEFAULT 0,
    Tab4 bit NOT NULL DEFAULT 0,
    UNIQUE (UserId, Menu)
);

-- Customers, suppliers, accounts, purchases ----------------------------------------------
CREATE TABLE dbo.Customer (
    Id int IDENTITY PRIMARY KEY,
    CustomerID int NOT NULL UNIQUE,
    Name nvarchar(255) NULL,
    Address nvarchar(255) NULL,
    City nvarchar(100) NULL,
    PostalCode nvarchar(20) NULL,
    Tlf nvarchar(50) NULL,
    CVR nvarchar(50) NULL,
    Website nvarchar(255) NULL,
    Comments nvarchar(max) NULL,
    Email nvarchar(255) NULL,
    MaxKredit decimal(18,2) NOT NULL DEFAULT 0,
    KortId nvarchar(100) NULL,
    WebPassword nvarchar(255) NULL,
    PriceLevel int NOT NULL DEFAULT 0,
    IsActive bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.Supplier (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(255) NULL,
    Address nvarchar(255) NULL,
    City nvarchar(100) NULL,
    PostalCode nvarchar(20) NULL,
    Tlf nvarchar(50) NULL,
    CVR nvarchar(50) NULL,
    Website nvarchar(255) NULL,
    Comments nvarchar(max) NULL,
    Email nvarchar(255) NULL,
    IsActive bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.Payment (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    IsActive bit NOT NULL DEFAULT 0,
    IsInternalPayment bit NOT NULL DEFAULT 0,
    IsRevenue bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.Account (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(255) NOT NULL,
    Moms bit NOT NULL DEFAULT 0,
    IsIndOutPayment bit NOT NULL DEFAULT 0,
    IsSaleItem bit NOT NULL DEFAULT 0,
    IsTaxData bit NOT NULL DEFAULT 0,
    IsPurchase int NOT NULL DEFAULT 0
);
CREATE TABLE dbo.PurchaseHeader (
    Id int IDENTITY PRIMARY KEY,
    SupplierId int NULL REFERENCES dbo.Supplier(Id),
    PaymentId int NULL REFERENCES dbo.Payment(Id),
    AccountId int NULL REFERENCES dbo.Account(Id),
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    Weight decimal(18,3) NOT NULL DEFAULT 0,
    CurrencyValue decimal(18,4) NOT NULL DEFAULT 0,
    TaxValue decimal(18,2) NOT NULL DEFAULT 0,
    IsIncludeTax bit NOT NULL DEFAULT 0,
    InvoiceDate datetime2(0) NULL,
    PaymentDate datetime2(0) NULL,
    ExternalInvoiceNo nvarchar(100) NULL,
    Comment nvarchar(max) NULL
);
CREATE TABLE dbo.AccountantSentEmail (
    Id int IDENTITY PRIMARY KEY,
    QuarterStart datetime2(0) NOT NULL,
    QuarterEnd datetime2(0) NOT NULL,
    Created datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);

-- Items ------------------------------------------------------------------------------------
CREATE TABLE dbo.Unit (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    DanishName nvarchar(50) NOT NULL
);
CREATE TABLE dbo.BarcodeType (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    BarcodeStart int NOT NULL DEFAULT 0,
    BarcodeLength int NOT NULL DEFAULT 0,
    KgStart int NOT NULL DEFAULT 0,
    KgLength int NOT NULL DEFAULT 0,
    GStartd int NOT NULL DEFAULT 0,
    GLength int NOT NULL DEFAULT 0,
    BarcodeTypeLength int NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Category (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(255) NOT NULL,
    Image varbinary(max) NULL,
    IsActive bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.Producer (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(255) NOT NULL,
    Image varbinary(max) NULL,
    IsActive bit NOT NULL DEFAULT 1
);
CREATE TABLE dbo.VareGruppe (
    Id int IDENTITY PRIMARY KEY,
    Navn nvarchar(255) NOT NULL,
    Description nvarchar(max) NULL,
    IsActive bit NOT NULL DEFAULT 1,
    ShowSubMenu bit NOT NULL DEFAULT 0,
    Image varbinary(max) NULL,
    WordPressId int NULL,
    WordPressIsSent bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Offer (
    Id int IDENTITY PRIMARY KEY,
    Quantity int NOT NULL,
    Price decimal(18,4) NOT NULL,
    StartDate datetime2(0) NOT NULL,
    EndDate datetime2(0) NULL
);
CREATE TABLE dbo.Varelager (
    Id int IDENTITY PRIMARY KEY,
    Varenr int NOT NULL UNIQUE,
    Stregkode nvarchar(100) NULL,
    Modelnr nvarchar(100) NULL,
    Beskrivelse nvarchar(500) NULL,
    Beskrivelse2 nvarchar(500) NULL,
    Antal int NOT NULL DEFAULT 0,
    Udsalgspris decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice1 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice2 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice3 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice4 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice5 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice6 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice7 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice8 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice9 decimal(18,6) NOT NULL DEFAULT 0,
    SpecialPrice10 decimal(18,6) NOT NULL DEFAULT 0,
    Oprettelsesdato datetime2(0) NOT NULL DEFAULT SYSDATETIME(),
    Varegruppe nvarchar(255) NULL,
    VaegtIGram int NOT NULL DEFAULT 0,
    VolumeILiter decimal(18,3) NOT NULL DEFAULT 0,
    Kommentar nvarchar(max) NULL,
    Enhed nvarchar(10) NULL,
    Producent nvarchar(255) NULL,
    OfferId int NULL REFERENCES dbo.Offer(Id),
    TaxId int NULL REFERENCES dbo.Tax(Id),
    CategoryId int NULL REFERENCES dbo.Category(Id),
    UnitId int NOT NULL DEFAULT 1 REFERENCES dbo.Unit(Id),
    BarcodeTypeId int NOT NULL DEFAULT 1 REFERENCES dbo.BarcodeType(Id),
    [Row] int NULL,
    Columnno int NULL,
    IsActive bit NOT NULL DEFAULT 1,
    Passage nvarchar(100) NULL,
    Ingredienser nvarchar(max) NULL,
    WordPressId int NULL,
    WordPressIsSent bit NOT NULL DEFAULT 0,
    IsDefault bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.PurchaseLine (
    Id int IDENTITY PRIMARY KEY,
    HeaderId int NOT NULL REFERENCES dbo.PurchaseHeader(Id) ON DELETE CASCADE,
    ItemId int NOT NULL REFERENCES dbo.Varelager(Id),
    Quantity int NOT NULL,
    BuyPrice decimal(18,4) NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Item_Image (
    Id int IDENTITY PRIMARY KEY,
    ItemId int NOT NULL REFERENCES dbo.Varelager(Id) ON DELETE CASCADE,
    ImageName nvarchar(255) NULL,
    Image varbinary(max) NULL
);
CREATE TABLE dbo.Color (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(100) NOT NULL
);
CREATE TABLE dbo.ItemColor (
    Id int IDENTITY PRIMARY KEY,
    Item_Id int NOT NULL REFERENCES dbo.Varelager(Id) ON DELETE CASCADE,
    Color_Id int NOT NULL REFERENCES dbo.Color(Id)
);
CREATE TABLE dbo.NutritionalFact (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    Unit nvarchar(20) NULL
);
CREATE TABLE dbo.Item_NutritionalFact (
    ItemId int NOT NULL REFERENCES dbo.Varelager(Id) ON DELETE CASCADE,
    NutritionalFactId int NOT NULL REFERENCES dbo.NutritionalFact(Id),
    Value decimal(18,3) NOT NULL,
    PRIMARY KEY (ItemId, NutritionalFactId)
);
CREATE TABLE dbo.ItemParentChild (
    Id int IDENTITY PRIMARY KEY,
    ParentId int NOT NULL REFERENCES dbo.Varelager(Id),
    ChildId int NOT NULL REFERENCES dbo.Varelager(Id),
    Quantity int NOT NULL,
    Price decimal(18,4) NOT NULL DEFAULT 0
);
CREATE TABLE dbo.TouchHeader (
    Id int IDENTITY PRIMARY KEY,
    Name nvarchar(255) NOT NULL,
    Image varbinary(max) NULL,
    IsVisible bit NOT NULL DEFAULT 1,
    Queue int NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Touchline (
    Id int IDENTITY PRIMARY KEY,
    ItemId int NOT NULL REFERENCES dbo.Varelager(Id),
    Name nvarchar(255) NULL,
    Image varbinary(max) NULL,
    TouchHeaderId int NOT NULL REFERENCES dbo.TouchHeader(Id),
    IsVisible bit NOT NULL DEFAULT 1,
    Queue int NOT NULL DEFAULT 0
);
CREATE TABLE dbo.LagerStatusStartEnd (
    Id int IDENTITY PRIMARY KEY,
    IsOpen bit NOT NULL,
    [Date] datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.LagerStatusTemp (
    Id int IDENTITY PRIMARY KEY,
    ItemId int NOT NULL REFERENCES dbo.Varelager(Id),
    Quantity int NOT NULL,
    [Date] datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);

-- Sales, orders, payments --------------------------------------------------------------------
CREATE TABLE dbo.SaleHeader (
    Id int IDENTITY PRIMARY KEY,
    [Date] datetime2(0) NOT NULL,
    SalgerID int NOT NULL,
    KundeID int NULL,
    kreditId int NULL,
    ComputerId int NOT NULL REFERENCES dbo.Computer(Id),
    CompanyInformationId int NULL REFERENCES dbo.CompanyInformation(Id),
    Kontant decimal(18,2) NOT NULL DEFAULT 0,
    Dankort decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    Refund decimal(18,2) NOT NULL DEFAULT 0,
    NetAmount decimal(18,2) NOT NULL DEFAULT 0,
    VatAmount decimal(18,2) NOT NULL DEFAULT 0,
    Weight decimal(18,3) NOT NULL DEFAULT 0,
    Export bit NOT NULL DEFAULT 0,
    ShowInkMoms bit NOT NULL DEFAULT 1,
    IsPrinted bit NOT NULL DEFAULT 0,
    Kommentar nvarchar(max) NULL,
    Kommentar2 nvarchar(max) NULL,
    Discount decimal(18,2) NOT NULL DEFAULT 0,
    DiscountPercent decimal(18,2) NOT NULL DEFAULT 0,
    CreditAmount decimal(18,2) NOT NULL DEFAULT 0,
    Created datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.SaleLine (
    Id int IDENTITY PRIMARY KEY,
    SaleHeaderId int NOT NULL REFERENCES dbo.SaleHeader(Id),
    ItemId int NOT NULL,
    ItemNumber int NOT NULL DEFAULT 0,
    Description nvarchar(500) NULL,
    Comment nvarchar(500) NULL,
    Quantity int NOT NULL DEFAULT 0,
    UnitId int NOT NULL DEFAULT 1,
    UnitName nvarchar(20) NULL,
    Weight int NOT NULL DEFAULT 0,
    PriceAsIs decimal(18,6) NOT NULL DEFAULT 0,
    PriceWithTax decimal(18,6) NOT NULL DEFAULT 0,
    TotalPriceAsIs decimal(18,2) NOT NULL DEFAULT 0,
    TotalTaxValue decimal(18,2) NOT NULL DEFAULT 0,
    TotalPriceWithTax decimal(18,2) NOT NULL DEFAULT 0,
    TaxId int NOT NULL DEFAULT 0,
    IsOffer bit NOT NULL DEFAULT 0,
    VarenrStegkodeModelnr int NOT NULL DEFAULT 1,
    TilbudStartDato datetime2(0) NULL,
    TilbudSlutDato datetime2(0) NULL,
    IsPrinted bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.ImmediateBilagHeader (
    Id int IDENTITY PRIMARY KEY,
    [Date] datetime2(0) NOT NULL,
    SalgerID int NOT NULL,
    KundeID int NULL,
    kreditId int NULL,
    ComputerId int NOT NULL REFERENCES dbo.Computer(Id),
    CompanyInformationId int NULL REFERENCES dbo.CompanyInformation(Id),
    Kontant decimal(18,2) NOT NULL DEFAULT 0,
    Dankort decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    Refund decimal(18,2) NOT NULL DEFAULT 0,
    NetAmount decimal(18,2) NOT NULL DEFAULT 0,
    VatAmount decimal(18,2) NOT NULL DEFAULT 0,
    Weight decimal(18,3) NOT NULL DEFAULT 0,
    Export bit NOT NULL DEFAULT 0,
    ShowInkMoms bit NOT NULL DEFAULT 1,
    IsPrinted bit NOT NULL DEFAULT 0,
    IsOrderPayedInWP bit NOT NULL DEFAULT 0,
    Comment nvarchar(max) NULL,
    Comment2 nvarchar(100) NULL,
    IsOrderInProgress bit NOT NULL DEFAULT 0,
    IsOrderCompleted bit NOT NULL DEFAULT 0,
    Created datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.ImmediateBilagLine (
    Id int IDENTITY PRIMARY KEY,
    HeaderId int NOT NULL REFERENCES dbo.ImmediateBilagHeader(Id) ON DELETE CASCADE,
    ItemId int NOT NULL,
    ItemNumber int NOT NULL DEFAULT 0,
    Description nvarchar(500) NULL,
    Comment nvarchar(500) NULL,
    Quantity int NOT NULL DEFAULT 0,
    UnitId int NOT NULL DEFAULT 1,
    UnitName nvarchar(20) NULL,
    Weight int NOT NULL DEFAULT 0,
    PriceAsIs decimal(18,6) NOT NULL DEFAULT 0,
    PriceWithTax decimal(18,6) NOT NULL DEFAULT 0,
    TotalPriceAsIs decimal(18,2) NOT NULL DEFAULT 0,
    TotalTaxValue decimal(18,2) NOT NULL DEFAULT 0,
    TotalPriceWithTax decimal(18,2) NOT NULL DEFAULT 0,
    TaxId int NOT NULL DEFAULT 0,
    IsOffer bit NOT NULL DEFAULT 0,
    VarenrStegkodeModelnr int NOT NULL DEFAULT 1,
    TilbudStartDato datetime2(0) NULL,
    TilbudSlutDato datetime2(0) NULL,
    IsPrinted bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Payment_SaleHeader (
    Id int IDENTITY PRIMARY KEY,
    PaymentId int NOT NULL REFERENCES dbo.Payment(Id),
    SaleHeaderId int NOT NULL REFERENCES dbo.SaleHeader(Id)
);
CREATE TABLE dbo.MobilePay_SaleHeader (
    Id int IDENTITY PRIMARY KEY,
    HeaderId int NOT NULL REFERENCES dbo.SaleHeader(Id),
    Reference nvarchar(200) NULL,
    IdempotencyKey nvarchar(200) NULL
);
CREATE TABLE dbo.FlatPay_SaleHeader (
    Id int IDENTITY PRIMARY KEY,
    SaleHeaderId int NOT NULL REFERENCES dbo.SaleHeader(Id),
    CardScheme nvarchar(50) NULL,
    FlatpayResponse nvarchar(max) NULL,
    TransactionId nvarchar(100) NULL
);
CREATE TABLE dbo.GiftCard (
    Id int IDENTITY PRIMARY KEY,
    CardNumber nvarchar(50) NOT NULL UNIQUE,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    [Date] datetime2(0) NULL
);
CREATE TABLE dbo.GiftCardLine (
    Id int IDENTITY PRIMARY KEY,
    SaleHeaderId int NOT NULL REFERENCES dbo.SaleHeader(Id),
    CardNumber nvarchar(50) NOT NULL,
    Amount decimal(18,2) NOT NULL
);
CREATE TABLE dbo.CustomerLine (
    Id int IDENTITY PRIMARY KEY,
    CustomerId int NOT NULL REFERENCES dbo.Customer(Id),
    Bilagnr int NULL,
    Dato datetime2(0) NOT NULL DEFAULT SYSDATETIME(),
    Title nvarchar(255) NULL,
    Belob decimal(18,2) NOT NULL DEFAULT 0,
    Kommentar nvarchar(max) NULL
);
CREATE TABLE dbo.Tables (
    Id int IDENTITY PRIMARY KEY,
    TableName nvarchar(100) NOT NULL UNIQUE
);
CREATE TABLE dbo.Sweden_PosPlus_SaleHeader (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL,
    ReceiptNumber int NOT NULL,
    InvoiceDate datetime2(0) NOT NULL,
    SaleHeaderId int NULL REFERENCES dbo.SaleHeader(Id),
    PosPlusResponse nvarchar(max) NULL
);
CREATE TABLE dbo.Fiskaly_SaleHeader (
    Id int IDENTITY PRIMARY KEY,
    PcId int NOT NULL,
    TxRevision bigint NOT NULL DEFAULT 0,
    TransactionId varchar(100) NOT NULL,
    StartDate datetime2(0) NOT NULL,
    EndDate datetime2(0) NULL,
    State varchar(20) NOT NULL,
    HeaderId int NULL,
    QR nvarchar(max) NULL,
    ReceiptType varchar(30) NULL
);

-- Cash reconciliation ------------------------------------------------------------------------
CREATE TABLE dbo.PengOptaling (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL,
    KasseAfstemningId int NULL,
    [Date] datetime2(0) NOT NULL DEFAULT SYSDATETIME(),
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    UdenlandskeValutaType nvarchar(20) NULL,
    UdenlandskeValutaValue int NOT NULL DEFAULT 0,
    DankortOptaling decimal(18,2) NOT NULL DEFAULT 0,
    Comment nvarchar(max) NULL
);
CREATE TABLE dbo.KasseAfstemning (
    KasserapportId int IDENTITY PRIMARY KEY,
    Kasenr int NOT NULL,
    StartBelob decimal(18,2) NOT NULL DEFAULT 0,
    OpenDate datetime2(0) NOT NULL DEFAULT SYSDATETIME(),
    OpenUserId int NULL,
    OpenName nvarchar(255) NULL,
    CloseDate datetime2(0) NULL,
    CloseUserId int NULL,
    CloseName nvarchar(255) NULL,
    Kommontar nvarchar(max) NULL,
    KasseBlevStemet bit NULL,
    PengOptalingId int NULL REFERENCES dbo.PengOptaling(Id),
    ZReport nvarchar(max) NULL
);
CREATE TABLE dbo.PengOptalingMoney (
    Id int IDENTITY PRIMARY KEY,
    PengOptalingId int NOT NULL REFERENCES dbo.PengOptaling(Id),
    MoneyId int NOT NULL DEFAULT 0,
    Qty int NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    PaymentId int NOT NULL DEFAULT 0
);

-- Danish SAF-T cash-register events -----------------------------------------------------------
CREATE TABLE dbo.EventType (
    Id int NOT NULL PRIMARY KEY,
    BasicType nvarchar(50) NULL,
    PredefinedBasicID int NOT NULL,
    DanishDescription nvarchar(255) NULL,
    EnglishDescription nvarchar(255) NULL
);
CREATE TABLE dbo.EventReport (
    Id int IDENTITY PRIMARY KEY,
    ComputerId int NOT NULL,
    ReportType char(1) NOT NULL,
    Created datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.EventReportCorrLine (
    Id int IDENTITY PRIMARY KEY,
    EventReportId int NULL REFERENCES dbo.EventReport(Id),
    CorrLineType nvarchar(10) NOT NULL,
    CorrLineAmnt decimal(18,2) NOT NULL
);
CREATE TABLE dbo.Event (
    Id int IDENTITY PRIMARY KEY,
    EventReportID int NULL,
    EventTypeID int NOT NULL REFERENCES dbo.EventType(Id),
    TransID int NOT NULL DEFAULT 0,
    EmpID int NOT NULL DEFAULT 0,
    EventText nvarchar(max) NULL,
    ComputerID int NOT NULL,
    EventAmount decimal(18,2) NOT NULL DEFAULT 0,
    EventDateTime datetime2(0) NOT NULL DEFAULT SYSDATETIME()
);
CREATE TABLE dbo.EventCashTransaction (
    Id int IDENTITY PRIMARY KEY,
    Nr int NOT NULL DEFAULT 0,
    TransID int NOT NULL REFERENCES dbo.SaleHeader(Id),
    TransTypeId int NOT NULL REFERENCES dbo.EventType(Id),
    AmntTp char(1) NOT NULL,
    EmpID int NOT NULL DEFAULT 0,
    TransAmntIn decimal(18,2) NOT NULL DEFAULT 0,
    TransAmntEx decimal(18,2) NOT NULL DEFAULT 0,
    TransDateTime datetime2(0) NOT NULL DEFAULT SYSDATETIME(),
    PaymentCodeId int NOT NULL DEFAULT 0,
    Signature nvarchar(max) NULL,
    KeyVersion nvarchar(50) NULL,
    CertificateData nvarchar(max) NULL,
    ReceiptData nvarchar(max) NULL,
    IsSignatureValid bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.EventCashTransactionLine (
    Id int IDENTITY PRIMARY KEY,
    EventCashtransactionId int NOT NULL REFERENCES dbo.EventCashTransaction(Id),
    LineID int NOT NULL,
    LineType nvarchar(20) NULL,
    AmntTp nchar(1) NOT NULL
);
GO

-- Table types: the columns match by position the C# classes that fill them ------------------
CREATE TYPE dbo.SaleLineToDBModel AS TABLE (
    HeaderId int NOT NULL,
    ItemId int NOT NULL,
    ItemNumber int NOT NULL,
    Description nvarchar(500) NULL,
    Comment nvarchar(500) NULL,
    Quantity int NOT NULL,
    UnitId int NOT NULL,
    UnitName nvarchar(20) NULL,
    Weight int NOT NULL,
    PriceAsIs decimal(18,6) NOT NULL,
    PriceWithTax decimal(18,6) NOT NULL,
    TotalPriceAsIs decimal(18,2) NOT NULL,
    TotalTaxValue decimal(18,2) NOT NULL,
    TotalPriceWithTax decimal(18,2) NOT NULL,
    TaxId int NOT NULL,
    IsOffer bit NOT NULL,
    VarenrStegkodeModelnr int NOT NULL,
    TilbudStartDato datetime2(0) NULL,
    TilbudSlutDato datetime2(0) NULL,
    IsPrinted bit NOT NULL
);
GO
CREATE TYPE dbo.EventCashTransactionLineType AS TABLE (
    EventCashtransactionId int NOT NULL,
    LineID int NOT NULL,
    LineType nvarchar(20) NULL,
    AmntTp nchar(1) NOT NULL
);
GO
