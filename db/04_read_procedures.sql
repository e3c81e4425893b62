-- Ixbenix database, step 4 of 5: the read procedures behind Repository/GetData.cs.
-- Columns are named as the C# model properties that read them.
USE Ixbenix;
GO

-- Settings and lists loaded at start-up ----------------------------------------------------

CREATE PROCEDURE dbo.Country_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, IsRounding, IsTss, CountryCode, CountryCurrency, DecimalPlace
    FROM dbo.Country
    ORDER BY Id;
END
GO

-- The receipt texts of the newest company's country (country 1 while there is no company).
CREATE PROCEDURE dbo.CountryLanguage_Get
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @CountryId int = ISNULL((SELECT TOP 1 Country_Id FROM dbo.CompanyInformation ORDER BY Id DESC), 1);
    SELECT [Key] AS [Key], Value
    FROM dbo.CountryLanguage
    WHERE CountryId = @CountryId;
END
GO

CREATE PROCEDURE dbo.Tax_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, CountryId, Name, [Percent], DefaultTax, AccountNo
    FROM dbo.Tax
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.Terminal_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name
    FROM dbo.Terminal
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.VerifoneP400AdminFunction_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, IsActive
    FROM dbo.VerifoneP400AdminFunction
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.FunctionLine_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Name, Show
    FROM dbo.FunctionLine
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.Payment_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, IsActive, IsInternalPayment, IsRevenue
    FROM dbo.Payment
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.EventType_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, BasicType, PredefinedBasicID, DanishDescription, EnglishDescription
    FROM dbo.EventType
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.Money_GetByCountryId
    @CountryId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, Value, IsCoin
    FROM dbo.Money
    WHERE CountryId = @CountryId
    ORDER BY Value;
END
GO

CREATE PROCEDURE dbo.WP_WebService_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Name, Link
    FROM dbo.WP_WebService
    ORDER BY Id;
END
GO

-- Company and computer ------------------------------------------------------------------------

-- The company; with @ComputerId also that computer's receipt footer, tax flag and Bluetooth port.
-- Image is read as ByteImage (CompanyModel.Image is a stream), Tlfnr as PhoneNumber.
CREATE PROCEDURE dbo.CompanyInformation_GetById
    @Id int,
    @ComputerId int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ci.Id, ci.Navn, ci.Adresse, ci.City, ci.Postnr, ci.Tlfnr AS PhoneNumber,
           ISNULL(ci.Email, N'') AS Email, ISNULL(ci.Hjemmeside, N'') AS Hjemmeside,
           ci.CVR, ci.Pnr, ci.Ean, ci.Banknavn, ci.Regnr, ci.Kontonr, ci.Image AS ByteImage, ci.WeightUnit,
           ci.VarenrStegkodeModelnr, ci.KasseAfstemningMedKredit, ci.KasseAfstemningMedBetalGlaeld,
           ci.Country_Id AS CountryId, ci.EmailPassword, ci.BackupFolder AS BackUpFolder, ci.EmailPort,
           ci.SmtpClient, ci.EmailBody, ci.FlatPayPortalUserName, ci.FlatPayPortalPassword, ci.Number,
           ci.Building, ci.AdditionalAddressDetails, ci.Region, ci.CertificatePassword, ci.CertificateFileName,
           ci.AccountantEmail, ci.PurchaseFolder, ci.BackupTimerInMinutes, ci.TerminalId, ci.PrintKitchen,
           CONCAT_WS(N' ', ci.Adresse, ci.Number, ci.Building, ci.AdditionalAddressDetails) AS CombinationAdresse,
           co.CountryCurrency, co.IsRounding, co.DecimalPlace,
           c.ReceiptFoder, c.Tax, c.SerialPortOfBlueTooth
    FROM dbo.CompanyInformation ci
    JOIN dbo.Country co ON co.Id = ci.Country_Id
    LEFT JOIN dbo.Computer c ON c.Id = @ComputerId
    WHERE ci.Id = @Id;
END
GO

-- The newest company row, which is the current company.
CREATE PROCEDURE dbo.CompanyInformation_GetLastRow
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Id int = (SELECT TOP 1 Id FROM dbo.CompanyInformation ORDER BY Id DESC);
    EXEC dbo.CompanyInformation_GetById @Id = @Id;
END
GO

CREATE PROCEDURE dbo.Computer_GetByName
    @ComputerName nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, ComputerName AS Name, PrinterNameA4, PrinterNameSmall, PrinterKitchen,
           AutoOpenCashDrowerForCash, AutoOpenCashDrowerForDankort, SerialPortOfBlueTooth, SerialPortOfWeifgt,
           SerialPortOfLED, WeightName, AutoWeight, ReceiptSize, DefaultPrinter, [Type], Tax, ReceiptFoder,
           ShowCustomerDisplay, Dankort, Omsatning, AutoPrintPos, AutoPrintKitchen, TerminalId, DataGridSize,
           IsTss, IsSAFT, IsGotTrialVersion, CashDrawerComPort, YomaniReceiptPath, TouchButtonSize,
           IsMobilePayIntegrated, EvmeBexPosId, LabelPrinter100mm, LabelPrinter29mm
    FROM dbo.Computer
    WHERE ComputerName = @ComputerName;
END
GO

-- The computer's licence row of this hardware (motherboard and disk serial; Dal_Update rewrites [Date]
-- with the key's). Added from the given values when there is none; a given key (the licence file's)
-- replaces the row's values.
CREATE PROCEDURE dbo.Dal_Get
    @ComputerId int,
    @MotherboardId nvarchar(255) = NULL,
    @SerialNumber nvarchar(255) = NULL,
    @Date nvarchar(100) = NULL,
    @ApplicationIdName nvarchar(255) = NULL,
    @ApplicationKey nvarchar(max) = NULL,
    @ApplicationId int = 0,
    @ActivationTypeId int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Id int = (SELECT MAX(Id) FROM dbo.Dal WHERE ComputerId = @ComputerId
                       AND ISNULL(MotherboardId, N'') = ISNULL(@MotherboardId, N'') AND ISNULL(SerialNumber, N'') = ISNULL(@SerialNumber, N''));
    IF @Id IS NULL
    BEGIN
        INSERT INTO dbo.Dal (ComputerId, ApplicationId, ActivationTypeId, MotherboardId, SerialNumber, [Date],
                             ApplicationIdName, ApplicationKey)
        VALUES (@ComputerId, ISNULL(@ApplicationId, 0), ISNULL(@ActivationTypeId, 0), @MotherboardId, @SerialNumber,
                @Date, @ApplicationIdName, @ApplicationKey);
        SET @Id = SCOPE_IDENTITY();
    END
    ELSE IF @ApplicationKey IS NOT NULL
        UPDATE dbo.Dal SET ApplicationId = ISNULL(@ApplicationId, 0), ActivationTypeId = ISNULL(@ActivationTypeId, 0),
               [Date] = @Date, ApplicationIdName = @ApplicationIdName, ApplicationKey = @ApplicationKey
        WHERE Id = @Id;
    SELECT Id, ComputerId, ApplicationId, ActivationTypeId, MotherboardId, SerialNumber, [Date],
           ApplicationIdName, ApplicationKey
    FROM dbo.Dal
    WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.DankortInfo_Get
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 Id, Pc_Id, [Type], Currency, [Password], AuthCode, Token, Gratuity, Fee, Refnr, Param1,
           KeyEntry, Administration, FeeAmount
    FROM dbo.DankortInfo
    WHERE Pc_Id = @ComputerId
    ORDER BY Id DESC;
END
GO

-- Payment and signing integrations ----------------------------------------------------------

CREATE PROCEDURE dbo.FlatPay_Get
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 Tid, GuId
    FROM dbo.FlatPay
    WHERE ComputerId = @ComputerId
    ORDER BY Id DESC;
END
GO

CREATE PROCEDURE dbo.MobilePay_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 Id, BaseUrl, ClientId, ClientSecret, SubscriptionKey, MerchantSerialNumber
    FROM dbo.MobilePay
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.VexelPay_Get
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 BaseUrl, Tid, AuthToken, IpAddress, Mac
    FROM dbo.VexelPay
    WHERE ComputerId = @ComputerId
    ORDER BY Id DESC;
END
GO

CREATE PROCEDURE dbo.Sweden_PosPlusBase_Get
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 CashRegisterName, BaseUrl, CorporateId, [User], [Password], AuthToken, ApplicationPackage,
           ControlUnitSerial
    FROM dbo.Sweden_PosPlusBase
    WHERE ComputerId = @ComputerId
    ORDER BY Id DESC;
END
GO

CREATE PROCEDURE dbo.Sweden_PosPlus_SaleHeader_GetBySaleHeaderId
    @SaleHeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 Id, ReceiptNumber
    FROM dbo.Sweden_PosPlus_SaleHeader
    WHERE SaleHeaderId = @SaleHeaderId
    ORDER BY Id DESC;
END
GO

-- The Fiskaly setting row with the computer's client id.
CREATE PROCEDURE dbo.FiskalySetting_Get
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 s.Id, s.API_KEY, s.API_SECRET, s.Token, s.Tss_Id, s.AdminPuk, s.Admin_Pin AS AdminPin, s.BaseUrl,
           cs.ClientId
    FROM dbo.FiskalySetting s
    LEFT JOIN dbo.FiskalyComputerSetting cs ON cs.ComputerId = @ComputerId
    ORDER BY s.Id DESC;
END
GO

-- The computer's Fiskaly transaction that is still open and linked to no receipt.
CREATE PROCEDURE dbo.Fiskaly_SaleHeader_GetOpen
    @PcId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 TransactionId
    FROM dbo.Fiskaly_SaleHeader
    WHERE PcId = @PcId AND State = 'ACTIVE' AND HeaderId IS NULL
    ORDER BY Id DESC;
END
GO

CREATE PROCEDURE dbo.FlatPay_SaleHeader_GetBySaleHeaderId
    @SaleHeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 Id, FlatpayResponse
    FROM dbo.FlatPay_SaleHeader
    WHERE SaleHeaderId = @SaleHeaderId
    ORDER BY Id DESC;
END
GO

-- The signature of the newest cash transaction ('' when there is none).
CREATE PROCEDURE dbo.EventCashTransaction_GetLastSignature
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ISNULL((SELECT TOP 1 Signature FROM dbo.EventCashTransaction ORDER BY Id DESC), N'') AS Signature;
END
GO

-- Customers and items -------------------------------------------------------------------------

CREATE PROCEDURE dbo.Customer_GetById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, CustomerID AS CustomerId, Name, Address, City, PostalCode, Tlf AS PhoneNo, CVR AS PersonalId,
           Website AS WebSite, Comments AS Comment, Email, MaxKredit AS MaxCredit, KortId AS CardId,
           WebPassword AS PasswordValue, PriceLevel, IsActive
    FROM dbo.Customer
    WHERE Id = @Id;
END
GO

-- A restaurant table is a customer named as the table; no row means no such table.
CREATE PROCEDURE dbo.Customer_GetByTableName
    @TableName nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Id int = (SELECT TOP 1 Id FROM dbo.Customer WHERE Name = @TableName ORDER BY Id);
    EXEC dbo.Customer_GetById @Id = @Id;
END
GO

-- Prices as text with a dot as decimal point.
CREATE PROCEDURE dbo.Item_GetById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT v.Id, v.Varenr, v.Stregkode, v.Modelnr, v.Beskrivelse,
           CAST(v.Udsalgspris AS nvarchar(40)) AS Price,
           CAST(v.SpecialPrice1 AS nvarchar(40)) AS SpecialPrice1,
           CAST(v.SpecialPrice2 AS nvarchar(40)) AS SpecialPrice2,
           CAST(v.SpecialPrice3 AS nvarchar(40)) AS SpecialPrice3,
           CAST(v.SpecialPrice4 AS nvarchar(40)) AS SpecialPrice4,
           CAST(v.SpecialPrice5 AS nvarchar(40)) AS SpecialPrice5,
           CAST(v.SpecialPrice6 AS nvarchar(40)) AS SpecialPrice6,
           CAST(v.SpecialPrice7 AS nvarchar(40)) AS SpecialPrice7,
           CAST(v.SpecialPrice8 AS nvarchar(40)) AS SpecialPrice8,
           CAST(v.SpecialPrice9 AS nvarchar(40)) AS SpecialPrice9,
           CAST(v.SpecialPrice10 AS nvarchar(40)) AS SpecialPrice10,
           CAST(v.VolumeILiter AS nvarchar(40)) AS VolumeLiter,
           v.VaegtIGram AS Weight, v.OfferId, v.[Row], v.Columnno AS [Column], v.IsActive AS IsVisibleInWebSite,
           v.Kommentar AS Kommontar, v.Passage, v.Ingredienser AS Ingredients,
           v.UnitId, v.Enhed AS UnitName, ISNULL(v.TaxId, 0) AS TaxId, ISNULL(t.[Percent], 0) AS TaxPercent
    FROM dbo.Varelager v
    LEFT JOIN dbo.Tax t ON t.Id = v.TaxId
    WHERE v.Id = @Id;
END
GO

-- The item whose item number (Varenr) or barcode is @Identity; an empty text finds none.
CREATE PROCEDURE dbo.Item_GetByIdentity
    @Identity nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    SET @Identity = NULLIF(@Identity, N'');
    DECLARE @Id int = ISNULL((SELECT TOP 1 Id FROM dbo.Varelager WHERE Varenr = TRY_CAST(@Identity AS int)),
                             (SELECT TOP 1 Id FROM dbo.Varelager WHERE Stregkode = @Identity AND IsActive = 1));
    EXEC dbo.Item_GetById @Id = @Id;
END
GO

-- The offer while it runs (from StartDate to the end of EndDate's day).
CREATE PROCEDURE dbo.Offer_GetById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Quantity, CAST(Price AS nvarchar(40)) AS OfferPrice, StartDate, EndDate
    FROM dbo.Offer
    WHERE Id = @Id
      AND StartDate <= SYSDATETIME()
      AND (EndDate IS NULL OR CAST(EndDate AS date) >= CAST(SYSDATETIME() AS date));
END
GO

-- Receipts and orders -------------------------------------------------------------------------

-- Kommentar2 is the amount paid with gift cards.
CREATE PROCEDURE dbo.SaleHeader_GetById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT sh.Id, sh.[Date], sh.SalgerID AS SalerId, li.Name AS SalerName,
           ISNULL(sh.KundeID, 0) AS KundeId, ISNULL(sh.KundeID, 0) AS CustomerId, ISNULL(sh.KundeID, 0) AS CustomerLineId,
           ISNULL(sh.kreditId, 0) AS CreditId, sh.Kontant, sh.Dankort, sh.Amount, sh.Refund, sh.NetAmount, sh.VatAmount,
           sh.Weight, sh.Export, sh.IsPrinted, ISNULL(sh.Kommentar, N'') AS Kommentar, CAST(-g.Amount AS nvarchar(40)) AS Kommentar2, sh.Discount,
           sh.DiscountPercent, sh.CreditAmount, ISNULL(sh.CompanyInformationId, 0) AS CompanyInformationId,
           ISNULL(ps.PaymentId, 0) AS PaymentId, c.IsTss, f.QR AS FiskalySaleHeaderQR,
           N'Invoice' AS InvoiceOrOrder, CAST(0 AS bit) AS IsOrderPayedInWPBoolean
    FROM dbo.SaleHeader sh
    JOIN dbo.Computer c ON c.Id = sh.ComputerId
    LEFT JOIN dbo.LoginInfo li ON li.Id = sh.SalgerID
    OUTER APPLY (SELECT TOP 1 PaymentId FROM dbo.Payment_SaleHeader WHERE SaleHeaderId = sh.Id ORDER BY Id) ps
    OUTER APPLY (SELECT TOP 1 QR FROM dbo.Fiskaly_SaleHeader WHERE HeaderId = sh.Id ORDER BY Id DESC) f
    OUTER APPLY (SELECT SUM(Amount) AS Amount FROM dbo.GiftCardLine WHERE SaleHeaderId = sh.Id) g
    WHERE sh.Id = @Id;
END
GO

CREATE PROCEDURE dbo.ImmediateBilagHeader_GetById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ih.Id, ih.[Date], ih.SalgerID AS SalerId, li.Name AS SalerName,
           ISNULL(ih.KundeID, 0) AS KundeId, ISNULL(ih.KundeID, 0) AS CustomerId, ISNULL(ih.KundeID, 0) AS CustomerLineId,
           ISNULL(ih.kreditId, 0) AS CreditId, ih.Kontant, ih.Dankort, ih.Amount, ih.Refund, ih.NetAmount, ih.VatAmount,
           ih.Weight, ih.Export, ih.IsPrinted, ih.Comment AS Kommentar, ih.Comment2 AS Kommentar2,
           ISNULL(ih.CompanyInformationId, 0) AS CompanyInformationId, c.IsTss,
           N'Order' AS InvoiceOrOrder, ih.IsOrderPayedInWP AS IsOrderPayedInWPBoolean
    FROM dbo.ImmediateBilagHeader ih
    JOIN dbo.Computer c ON c.Id = ih.ComputerId
    LEFT JOIN dbo.LoginInfo li ON li.Id = ih.SalgerID
    WHERE ih.Id = @Id;
END
GO

-- The receipt or order saved last on the computer.
CREATE PROCEDURE dbo.Header_GetLastSaved
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @SaleId int, @SaleCreated datetime2(0), @OrderId int, @OrderCreated datetime2(0);
    SELECT TOP 1 @SaleId = Id, @SaleCreated = Created FROM dbo.SaleHeader WHERE ComputerId = @ComputerId ORDER BY Id DESC;
    SELECT TOP 1 @OrderId = Id, @OrderCreated = Created FROM dbo.ImmediateBilagHeader WHERE ComputerId = @ComputerId ORDER BY Id DESC;
    IF @OrderId IS NULL OR @SaleCreated >= @OrderCreated
        EXEC dbo.SaleHeader_GetById @Id = @SaleId;
    ELSE
        EXEC dbo.ImmediateBilagHeader_GetById @Id = @OrderId;
END
GO

-- Lines of a receipt; Id is the line's own id, PriceAsIs text with a dot as decimal point.
CREATE PROCEDURE dbo.SaleLines_Get
    @HeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, ItemId, ItemNumber, Description, ISNULL(Comment, N'') AS Comment, Quantity, UnitId,
           ISNULL(UnitName, N'') AS UnitName, Weight,
           CAST(PriceAsIs AS nvarchar(40)) AS PriceAsIs, PriceWithTax, TotalPriceAsIs, TotalTaxValue, TotalPriceWithTax,
           TaxId, IsOffer, VarenrStegkodeModelnr, TilbudStartDato, TilbudSlutDato, IsPrinted
    FROM dbo.SaleLine
    WHERE SaleHeaderId = @HeaderId
    ORDER BY Id;
END
GO

CREATE PROCEDURE dbo.ImmediateBilagLines_Get
    @HeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT l.Id, ItemId, ItemNumber, Description, ISNULL(Comment, N'') AS Comment, Quantity, UnitId,
           ISNULL(UnitName, N'') AS UnitName, Weight,
           CAST(PriceAsIs AS nvarchar(40)) AS PriceAsIs, PriceWithTax, TotalPriceAsIs, TotalTaxValue, TotalPriceWithTax,
           TaxId, ISNULL(t.[Percent], 0) AS TaxPercent, IsOffer, VarenrStegkodeModelnr, TilbudStartDato, TilbudSlutDato, IsPrinted
    FROM dbo.ImmediateBilagLine l
    LEFT JOIN dbo.Tax t ON t.Id = l.TaxId
    WHERE HeaderId = @HeaderId
    ORDER BY l.Id;
END
GO

-- Daily reports (KasseAfstemning) -------------------------------------------------------------

-- The computer's open daily report (Kasenr is the computer id).
CREATE PROCEDURE dbo.KasseAfstemning_GetOpen
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 KasserapportId, Kasenr, StartBelob, Kommontar, KasseBlevStemet
    FROM dbo.KasseAfstemning
    WHERE Kasenr = @ComputerId AND CloseDate IS NULL
    ORDER BY KasserapportId DESC;
END
GO

CREATE PROCEDURE dbo.KasseAfstemning_GetById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT KasserapportId, Kasenr, StartBelob, Kommontar, KasseBlevStemet
    FROM dbo.KasseAfstemning
    WHERE KasserapportId = @Id;
END
GO

-- The daily reports opened on @Date's day.
CREATE PROCEDURE dbo.KasseAfstemning_Search
    @Date datetime2(0)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT KasserapportId AS KasseAfstemningId, OpenName AS Name, OpenDate AS [Date]
    FROM dbo.KasseAfstemning
    WHERE CAST(OpenDate AS date) = CAST(@Date AS date)
    ORDER BY KasserapportId;
END
GO

CREATE PROCEDURE dbo.KasseAfstemning_GetZReport
    @KasseAfstemningId int
AS
BEGIN
    SET NOCOUNT ON;
    -- A report still open has no Z report yet: its X report, the figures so far, is built instead.
    IF EXISTS (SELECT 1 FROM dbo.KasseAfstemning WHERE KasserapportId = @KasseAfstemningId AND CloseDate IS NULL)
        SELECT CONCAT(N'{"Lines":[',
            N'"X-rapport|', k.KasserapportId, N'",',
            N'"Kasse|', k.Kasenr, N'",',
            N'"Åbnet|', FORMAT(k.OpenDate, N'dd-MM-yyyy HH:mm'), N'",',
            N'"Udskrevet|', FORMAT(SYSDATETIME(), N'dd-MM-yyyy HH:mm'), N'",',
            N'"Startbeløb|', k.StartBelob, N'",',
            N'"Antal bonner|', COUNT(s.Id), N'",',
            N'"Omsætning inkl. moms|', ISNULL(SUM(s.Amount), 0), N'",',
            N'"Moms|', ISNULL(SUM(s.VatAmount), 0), N'",',
            N'"Kontant|', ISNULL(SUM(s.Kontant - s.Refund), 0), N'",',
            N'"Kort|', ISNULL(SUM(s.Dankort), 0), N'"]}')
        FROM dbo.KasseAfstemning k
        LEFT JOIN dbo.SaleHeader s ON s.ComputerId = k.Kasenr AND s.[Date] >= k.OpenDate
        WHERE k.KasserapportId = @KasseAfstemningId
        GROUP BY k.KasserapportId, k.Kasenr, k.OpenDate, k.StartBelob;
    ELSE
        SELECT ZReport
        FROM dbo.KasseAfstemning
        WHERE KasserapportId = @KasseAfstemningId;
END
GO

-- The daily report with its cash count; a report still open ends now. A count kept in rows
-- (PengOptalingMoney) reads as CountedCash 0, so the screen shows it itemised; only a count
-- without rows is shown as its stored total.
CREATE PROCEDURE dbo.DailyReport_Get
    @KasseAfstemningId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ISNULL(k.PengOptalingId, 0) AS PengOptalingId, k.StartBelob AS StartAmount, k.OpenName, k.CloseName,
           k.Kasenr AS ComputerId, k.OpenDate, ISNULL(k.CloseDate, CAST(SYSDATETIME() AS datetime2(0))) AS CloseDate,
           p.Comment,
           CASE WHEN EXISTS (SELECT 1 FROM dbo.PengOptalingMoney m WHERE m.PengOptalingId = p.Id) THEN 0
                ELSE ISNULL(p.Amount, 0) END AS CountedCash, ISNULL(p.DankortOptaling, 0) AS CountedDankort,
           p.UdenlandskeValutaType, ISNULL(p.UdenlandskeValutaValue, 0) AS UdenlandskeValutaValue
    FROM dbo.KasseAfstemning k
    LEFT JOIN dbo.PengOptaling p ON p.Id = k.PengOptalingId
    WHERE k.KasserapportId = @KasseAfstemningId;
END
GO

CREATE PROCEDURE dbo.PengOptalingMoney_GetByPengOptalingId
    @PengOptalingId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, PengOptalingId, MoneyId, Qty, Amount, PaymentId
    FROM dbo.PengOptalingMoney
    WHERE PengOptalingId = @PengOptalingId
    ORDER BY Id;
END
GO

-- What the computer's receipts took in between @OpenDate and @CloseDate: cash (tendered less
-- change), the day's takings (cash and card) and the part sold on credit. Payments on customer
-- credit are not recorded by any table, so they are 0.
CREATE PROCEDURE dbo.KasseAfstemning_GetMoneyInBox
    @OpenDate datetime2(0),
    @CloseDate datetime2(0),
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ISNULL(SUM(Kontant - Refund), 0) AS Kontant,
           ISNULL(SUM(Kontant - Refund + Dankort), 0) AS TotalDagensSalg,
           ISNULL(SUM(CreditAmount), 0) AS Kredit,
           CAST(0 AS decimal(18,2)) AS kreditbetalingkontant,
           CAST(0 AS decimal(18,2)) AS kreditbetalingdankort,
           CAST(0 AS decimal(18,2)) AS TotalKreditBetaling
    FROM dbo.SaleHeader
    WHERE ComputerId = @ComputerId AND [Date] BETWEEN @OpenDate AND @CloseDate;
END
GO

-- The amount per payment (Id = payment id) of the computer's receipts during the daily report:
-- the card amount for revenue payments, the gift-card line (item number 105) for the others.
CREATE PROCEDURE dbo.KasseAfstemning_GetPayments
    @KasseAfstemningId int,
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @OpenDate datetime2(0), @CloseDate datetime2(0);
    SELECT @OpenDate = OpenDate, @CloseDate = ISNULL(CloseDate, SYSDATETIME())
    FROM dbo.KasseAfstemning
    WHERE KasserapportId = @KasseAfstemningId;

    SELECT ps.PaymentId AS Id,
           SUM(CASE WHEN p.IsRevenue = 1 THEN sh.Dankort ELSE ABS(ISNULL(g.Amount, 0)) END) AS Amount
    FROM dbo.Payment_SaleHeader ps
    JOIN dbo.SaleHeader sh ON sh.Id = ps.SaleHeaderId
    JOIN dbo.Payment p ON p.Id = ps.PaymentId
    OUTER APPLY (SELECT SUM(TotalPriceWithTax) AS Amount FROM dbo.SaleLine
                 WHERE SaleHeaderId = sh.Id AND ItemNumber = 105) g
    WHERE sh.ComputerId = @ComputerId AND sh.[Date] BETWEEN @OpenDate AND @CloseDate
    GROUP BY ps.PaymentId;
END
GO

-- Accounting and accountant e-mail -------------------------------------------------------------

CREATE PROCEDURE dbo.AccountantSentEmail_GetLastRow
    @QuarterStart datetime2(0),
    @QuarterEnd datetime2(0)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 Id, QuarterStart, QuarterEnd, Created
    FROM dbo.AccountantSentEmail
    WHERE QuarterStart = @QuarterStart AND QuarterEnd = @QuarterEnd
    ORDER BY Id DESC;
END
GO

-- Accounting lines of the receipts from @Start's day to @End's day, one voucher (Id 1, 2, ...) per
-- day. Sales are negative: a VAT line per tax rate (TaxId > 0, net amount, VAT in TaxValue) and
-- one for lines without a tax rate; the money taken is positive: cash, each card payment, credit.
CREATE PROCEDURE dbo.Account_GetSalesAsIs
    @Start datetime2(0),
    @End datetime2(0)
AS
BEGIN
    SET NOCOUNT ON;
    WITH Sale AS (
        SELECT Id, CAST([Date] AS date) AS [Day], Kontant - Refund AS Cash, Dankort, Amount
        FROM dbo.SaleHeader
        WHERE [Date] >= CAST(@Start AS date) AND [Date] < DATEADD(day, 1, CAST(@End AS date))
    ),
    Line AS (
        SELECT s.[Day], 1 AS Sort, ISNULL(t.AccountNo, N'') AS Account,
               -SUM(sl.TotalPriceWithTax - sl.TotalTaxValue) AS Amount, t.Id AS TaxId, t.Name AS TaxName,
               SUM(sl.TotalTaxValue) AS TaxValue, N'Salg ' + t.Name AS TaxValueTitle
        FROM Sale s
        JOIN dbo.SaleLine sl ON sl.SaleHeaderId = s.Id
        JOIN dbo.Tax t ON t.Id = sl.TaxId
        GROUP BY s.[Day], t.Id, t.Name, t.AccountNo
        UNION ALL
        SELECT s.[Day], 2, N'Salg uden moms', -SUM(sl.TotalPriceWithTax), 0, N'', 0, N''
        FROM Sale s
        JOIN dbo.SaleLine sl ON sl.SaleHeaderId = s.Id
        WHERE NOT EXISTS (SELECT 1 FROM dbo.Tax t WHERE t.Id = sl.TaxId)
        GROUP BY s.[Day]
        UNION ALL
        SELECT [Day], 3, N'Kontant', SUM(Cash), 0, N'', 0, N''
        FROM Sale
        GROUP BY [Day]
        HAVING SUM(Cash) <> 0
        UNION ALL
        SELECT s.[Day], 4, ISNULL(p.Name, N'Dankort'), SUM(s.Dankort), 0, N'', 0, N''
        FROM Sale s
        OUTER APPLY (SELECT TOP 1 pm.Name FROM dbo.Payment_SaleHeader ps JOIN dbo.Payment pm ON pm.Id = ps.PaymentId
                     WHERE ps.SaleHeaderId = s.Id AND pm.IsRevenue = 1 ORDER BY ps.Id) p
        WHERE s.Dankort <> 0
        GROUP BY s.[Day], p.Name
        UNION ALL
        SELECT [Day], 5, N'Kredit', SUM(Amount - Cash - Dankort), 0, N'', 0, N''
        FROM Sale
        GROUP BY [Day]
        HAVING SUM(Amount - Cash - Dankort) <> 0
    )
    SELECT DENSE_RANK() OVER (ORDER BY [Day]) AS Id, CONVERT(nvarchar(10), [Day], 105) AS [Date],
           N'Salg' AS Description, Account, Amount, TaxId, TaxName, TaxValue, TaxValueTitle
    FROM Line
    ORDER BY Id, Sort;
END
GO

-- Accounting lines of the daily reports closed from @Start's day to @End's day, one voucher per
-- report: the sales lines as in Account_GetSalesAsIs, the counted money instead of the money taken
-- (cash less the start amount, each counted digital payment), credit, and a "DIF" line with the
-- takings less the counted money.
CREATE PROCEDURE dbo.Account_GetSalesWithReconciliation
    @Start datetime2(0),
    @End datetime2(0)
AS
BEGIN
    SET NOCOUNT ON;
    WITH Report AS (
        SELECT k.KasserapportId, k.Kasenr, k.OpenDate, k.CloseDate, k.StartBelob, k.PengOptalingId,
               ISNULL(po.UdenlandskeValutaValue, 0) AS ForeignAmount
        FROM dbo.KasseAfstemning k
        LEFT JOIN dbo.PengOptaling po ON po.Id = k.PengOptalingId
        WHERE k.CloseDate >= CAST(@Start AS date) AND k.CloseDate < DATEADD(day, 1, CAST(@End AS date))
    ),
    Sale AS (
        SELECT r.KasserapportId, sh.Id, sh.Kontant - sh.Refund AS Cash, sh.Dankort, sh.Amount
        FROM Report r
        JOIN dbo.SaleHeader sh ON sh.ComputerId = r.Kasenr AND sh.[Date] BETWEEN r.OpenDate AND r.CloseDate
    ),
    Counted AS (
        SELECT r.KasserapportId, N'Kontant' AS Account, ISNULL(SUM(m.Amount), 0) + r.ForeignAmount - r.StartBelob AS Amount
        FROM Report r
        LEFT JOIN dbo.PengOptalingMoney m ON m.PengOptalingId = r.PengOptalingId AND m.PaymentId = 0
        GROUP BY r.KasserapportId, r.ForeignAmount, r.StartBelob
        UNION ALL
        SELECT r.KasserapportId, pm.Name, SUM(m.Amount)
        FROM Report r
        JOIN dbo.PengOptalingMoney m ON m.PengOptalingId = r.PengOptalingId AND m.PaymentId > 0
        JOIN dbo.Payment pm ON pm.Id = m.PaymentId
        GROUP BY r.KasserapportId, pm.Name
    ),
    Line AS (
        SELECT r.KasserapportId, 0 AS Sort, N'DIF' AS Description, N'' AS Account,
               ISNULL((SELECT SUM(s.Cash + s.Dankort) FROM Sale s WHERE s.KasserapportId = r.KasserapportId), 0)
               - ISNULL((SELECT SUM(c.Amount) FROM Counted c WHERE c.KasserapportId = r.KasserapportId), 0) AS Amount,
               0 AS TaxId, N'' AS TaxName, CAST(0 AS decimal(18,2)) AS TaxValue, N'' AS TaxValueTitle
        FROM Report r
        UNION ALL
        SELECT s.KasserapportId, 1, N'Kasseafstemning', ISNULL(t.AccountNo, N''),
               -SUM(sl.TotalPriceWithTax - sl.TotalTaxValue), t.Id, t.Name, SUM(sl.TotalTaxValue), N'Salg ' + t.Name
        FROM Sale s
        JOIN dbo.SaleLine sl ON sl.SaleHeaderId = s.Id
        JOIN dbo.Tax t ON t.Id = sl.TaxId
        GROUP BY s.KasserapportId, t.Id, t.Name, t.AccountNo
        UNION ALL
        SELECT s.KasserapportId, 2, N'Kasseafstemning', N'Salg uden moms', -SUM(sl.TotalPriceWithTax), 0, N'', 0, N''
        FROM Sale s
        JOIN dbo.SaleLine sl ON sl.SaleHeaderId = s.Id
        WHERE NOT EXISTS (SELECT 1 FROM dbo.Tax t WHERE t.Id = sl.TaxId)
        GROUP BY s.KasserapportId
        UNION ALL
        SELECT KasserapportId, 3, N'Kasseafstemning', Account, Amount, 0, N'', 0, N''
        FROM Counted
        WHERE Amount <> 0
        UNION ALL
        SELECT KasserapportId, 4, N'Kasseafstemning', N'Kredit', SUM(Amount - Cash - Dankort), 0, N'', 0, N''
        FROM Sale
        GROUP BY KasserapportId
        HAVING SUM(Amount - Cash - Dankort) <> 0
    )
    SELECT DENSE_RANK() OVER (ORDER BY l.KasserapportId) AS Id, CONVERT(nvarchar(10), r.CloseDate, 105) AS [Date],
           l.Description, l.Account, l.Amount, l.TaxId, l.TaxName, l.TaxValue, l.TaxValueTitle
    FROM Line l
    JOIN Report r ON r.KasserapportId = l.KasserapportId
    WHERE l.Sort > 0 OR l.Amount <> 0
    ORDER BY Id, l.Sort;
END
GO

-- Web shop (Services/WooCommerce) -------------------------------------------------------------

-- Groups shown in the shop and changed since they were last sent.
CREATE PROCEDURE dbo.WordPress_VareGruppe_GetNotSent
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Navn AS Name, Description, Image, ISNULL(WordPressId, 0) AS WordPressId
    FROM dbo.VareGruppe
    WHERE IsActive = 1 AND WordPressIsSent = 0;
END
GO

-- Items shown in the shop and changed since they were last sent, with their group's shop
-- category (an item of an active group waits until the group is sent); weighed items are priced
-- per kilo there.
CREATE PROCEDURE dbo.WordPress_Item_GetNotSent
AS
BEGIN
    SET NOCOUNT ON;
    SELECT v.Id, v.Varenr, v.Beskrivelse, v.Kommentar AS Kommontar, v.UnitId,
           CAST(CASE WHEN v.UnitId = 2 THEN v.Udsalgspris * 1000 ELSE v.Udsalgspris END AS nvarchar(40)) AS Price,
           ISNULL(v.WordPressId, 0) AS WordPressId, ISNULL(g.WordPressId, 0) AS GroupWordPressId
    FROM dbo.Varelager v
    LEFT JOIN dbo.VareGruppe g ON g.Navn = v.Varegruppe
    WHERE v.IsActive = 1 AND v.WordPressIsSent = 0 AND v.IsDefault = 0 AND (g.Id IS NULL OR g.IsActive = 0 OR g.WordPressId > 0);
END
GO

CREATE PROCEDURE dbo.Item_Image_GetByItemId
    @ItemId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ImageName, Image FROM dbo.Item_Image WHERE ItemId = @ItemId ORDER BY Id;
END
GO

-- Shop order numbers already taken: an online order keeps "number|note" in its Comment.
CREATE PROCEDURE dbo.WordPress_Order_GetNumbers
AS
BEGIN
    SET NOCOUNT ON;
    SELECT LEFT(Comment, CHARINDEX('|', Comment + '|') - 1)
    FROM dbo.ImmediateBilagHeader
    WHERE Comment2 = N'Online order';
END
GO

-- Log-in ------------------------------------------------------------------------------------

CREATE PROCEDURE dbo.LoginInfo_GetByLogin
    @UserName nvarchar(100),
    @Password nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, UserName, [Language], Email, PhoneNo, Note
    FROM dbo.LoginInfo
    WHERE UserName = @UserName AND [Password] = @Password COLLATE Latin1_General_BIN2 AND IsActive = 1;
END
GO

CREATE PROCEDURE dbo.UserRight_GetByUserId
    @UserId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT UserId, Menu AS MenuName, Tab1, Tab2, Tab3, Tab4
    FROM dbo.UserRight
    WHERE UserId = @UserId;
END
GO

-- Sale screen (View/SaleView) ----------------------------------------------------------------

-- The touch menu's pages, in their order.
CREATE PROCEDURE dbo.TouchHeader_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, Image, IsVisible AS Show, Queue FROM dbo.TouchHeader ORDER BY Queue, Id;
END
GO

-- The item buttons of one touch-menu page, in their order.
CREATE PROCEDURE dbo.Touchline_GetByTouchHeaderId
    @TouchHeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT t.Id, t.Name, t.Image, t.TouchHeaderId, t.ItemId AS VareId, t.IsVisible AS Show, t.Queue, v.Modelnr
    FROM dbo.Touchline t
    JOIN dbo.Varelager v ON v.Id = t.ItemId
    WHERE t.TouchHeaderId = @TouchHeaderId
    ORDER BY t.Queue, t.Id;
END
GO

CREATE PROCEDURE dbo.Tables_Get
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, TableName FROM dbo.Tables ORDER BY Id;
END
GO

-- The open orders of the computer: table orders, parked baskets and orders from the web shop.
CREATE PROCEDURE dbo.ImmediateBilagHeader_GetOpen
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ih.Id, ih.[Date], ISNULL(ih.KundeID, 0) AS KundeId, ISNULL(ih.KundeID, 0) AS CustomerId, ISNULL(ih.KundeID, 0) AS CustomerLineId,
           ih.Amount, ih.Export, ih.Comment AS Kommentar, ih.Comment2 AS Kommentar2, ih.IsOrderPayedInWP AS IsOrderPayedInWPBoolean,
           N'Order' AS InvoiceOrOrder
    FROM dbo.ImmediateBilagHeader ih
    WHERE ih.IsOrderCompleted = 0 AND (ih.ComputerId = @ComputerId OR ih.Comment2 = N'Online order')
    ORDER BY ih.Id;
END
GO

-- A gift card with what is left on it (its amount less what has been paid with it).
CREATE PROCEDURE dbo.GiftCard_GetByNumber
    @CardNumber nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT g.CardNumber AS Number,
           CAST(g.Amount + ISNULL((SELECT SUM(l.Amount) FROM dbo.GiftCardLine l WHERE l.CardNumber = g.CardNumber), 0) AS nvarchar(40)) AS Amount,
           g.[Date] AS ExpirationDate
    FROM dbo.GiftCard g
    WHERE g.CardNumber = @CardNumber;
END
GO

CREATE PROCEDURE dbo.Customer_GetActive
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, CustomerID AS CustomerId, Name, Address, City, PostalCode, Tlf AS PhoneNo, CVR AS PersonalId,
           Website AS WebSite, Comments AS Comment, Email, MaxKredit AS MaxCredit, KortId AS CardId,
           WebPassword AS PasswordValue, PriceLevel, IsActive
    FROM dbo.Customer WHERE IsActive = 1 ORDER BY Name;
END
GO

-- Gift cards (Pages/GaveKort) -------------------------------------------------------------------

-- The gift cards, or the one numbered @CardNumber, with what is left on each.
CREATE PROCEDURE dbo.GiftCard_GetAll
    @CardNumber nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT g.Id, g.CardNumber AS Number, g.Amount,
           g.Amount + ISNULL((SELECT SUM(l.Amount) FROM dbo.GiftCardLine l WHERE l.CardNumber = g.CardNumber), 0) AS Rest,
           g.[Date] AS ExpirationDate
    FROM dbo.GiftCard g
    WHERE @CardNumber IS NULL OR g.CardNumber = @CardNumber
    ORDER BY g.Id DESC;
END
GO

CREATE PROCEDURE dbo.GiftCardLine_GetByCardNumber
    @CardNumber nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[Date] AS Dato, l.SaleHeaderId AS Bilagnr, l.Amount AS Belob,
           CASE WHEN l.Amount < 0 THEN N'Betalt med kortet' ELSE N'Refunderet' END AS Kommentar
    FROM dbo.GiftCardLine l
    JOIN dbo.SaleHeader s ON s.Id = l.SaleHeaderId
    WHERE l.CardNumber = @CardNumber
    ORDER BY l.Id;
END
GO

-- Offers (Pages/Tilbud) ------------------------------------------------------------------------

CREATE PROCEDURE dbo.Offer_GetLastId
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ISNULL(MAX(Id), 0) FROM dbo.Offer;
END
GO

-- The type-ahead list of the offer page: "Varenr|Beskrivelse" of the active items matching @Text.
CREATE PROCEDURE dbo.Item_GetNames
    @Text nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 50 CAST(Varenr AS nvarchar(20)) + N'|' + ISNULL(Beskrivelse, N'')
    FROM dbo.Varelager
    WHERE IsActive = 1 AND Beskrivelse LIKE N'%' + @Text + N'%'
    ORDER BY Varenr;
END
GO

-- Customers and suppliers (Pages/CustomersAndSuppliers) --------------------------------------

CREATE PROCEDURE dbo.Supplier_GetActive
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, Address, City, PostalCode, Tlf AS PhoneNo, CVR AS VatNo, Website AS WebSite,
           Comments AS Comment, Email, IsActive
    FROM dbo.Supplier WHERE IsActive = 1 ORDER BY Name;
END
GO

-- The receipts to the customer numbered @CustomerId from @FromDate to the end of @ToDate's day.
CREATE PROCEDURE dbo.Customer_GetLines
    @CustomerId int,
    @FromDate date,
    @ToDate date
AS
BEGIN
    SET NOCOUNT ON;
    SELECT CONVERT(nvarchar(10), h.[Date], 105) AS Dato, h.Id AS Bilagnr,
           CASE WHEN h.Amount < 0 THEN N'Kreditnota' ELSE N'Faktura' END AS Title,
           h.Amount AS Belob, h.Kommentar, h.CreditAmount AS Kredit
    FROM dbo.SaleHeader h
    JOIN dbo.Customer c ON c.Id = h.KundeID
    WHERE c.CustomerID = @CustomerId
      AND CAST(h.[Date] AS date) BETWEEN @FromDate AND @ToDate
    ORDER BY h.[Date], h.Id;
END
GO

CREATE PROCEDURE dbo.Customer_GetWithCredit
AS
BEGIN
    SET NOCOUNT ON;
    SELECT c.CustomerID AS CustomerId, c.Name, SUM(h.CreditAmount) AS Saldo
    FROM dbo.Customer c
    JOIN dbo.SaleHeader h ON h.KundeID = c.Id
    GROUP BY c.CustomerID, c.Name
    HAVING SUM(h.CreditAmount) <> 0
    ORDER BY c.Name;
END
GO

-- Purchase report (View/ReportingView) ----------------------------------------------------------

CREATE PROCEDURE dbo.PurchaseHeader_GetByDate
    @FromDate date,
    @ToDate date
AS
BEGIN
    SET NOCOUNT ON;
    SELECT p.Id, p.InvoiceDate, s.Name AS SupplierName, p.ExternalInvoiceNo, a.Name AS AccountName,
           pay.Name AS PaymentName, p.Amount, p.TaxValue, p.Comment
    FROM dbo.PurchaseHeader p
    LEFT JOIN dbo.Supplier s ON s.Id = p.SupplierId
    LEFT JOIN dbo.Account a ON a.Id = p.AccountId
    LEFT JOIN dbo.Payment pay ON pay.Id = p.PaymentId
    WHERE CAST(p.InvoiceDate AS date) BETWEEN @FromDate AND @ToDate
    ORDER BY p.InvoiceDate, p.Id;
END
GO
