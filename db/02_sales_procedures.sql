-- Ixbenix database, step 2 of 5: procedures for sales, orders, customers, suppliers, purchases,
-- accounts, users, cash reconciliation and Danish SAF-T events (called from Repository/AddData.cs,
-- UpdateData.cs and DeleteData.cs).
USE Ixbenix;
GO

-- Sales, orders, payments attached to a receipt ---------------------------------------------

-- New receipt (or credit note); the new Id is the receipt number.
CREATE PROCEDURE dbo.SaleHeader_Add
    @Date datetime2(0),
    @SalgerID int,
    @KundeID int,
    @kreditId int,
    @ComputerId int,
    @Kontant decimal(18,2),
    @Dankort decimal(18,2),
    @Amount decimal(18,2),
    @Refund decimal(18,2),
    @Weight decimal(18,3),
    @NetAmount decimal(18,2),
    @VatAmount decimal(18,2),
    @Export bit,
    @ShowInkMoms bit
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.SaleHeader ([Date], SalgerID, KundeID, kreditId, ComputerId, CompanyInformationId,
        Kontant, Dankort, Amount, Refund, NetAmount, VatAmount, Weight, Export, ShowInkMoms, IsPrinted)
    VALUES (@Date, @SalgerID, @KundeID, @kreditId, @ComputerId,
        (SELECT TOP 1 Id FROM dbo.CompanyInformation ORDER BY Id DESC),
        @Kontant, @Dankort, @Amount, @Refund, @NetAmount, @VatAmount, @Weight, @Export, @ShowInkMoms, 0);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Lines of a receipt; HeaderId holds the receipt id.
CREATE PROCEDURE dbo.SaleLines_Add
    @List dbo.SaleLineToDBModel READONLY
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.SaleLine (SaleHeaderId, ItemId, ItemNumber, Description, Comment, Quantity, UnitId, UnitName,
        Weight, PriceAsIs, PriceWithTax, TotalPriceAsIs, TotalTaxValue, TotalPriceWithTax, TaxId, IsOffer,
        VarenrStegkodeModelnr, TilbudStartDato, TilbudSlutDato, IsPrinted)
    SELECT HeaderId, ItemId, ItemNumber, Description, Comment, Quantity, UnitId, UnitName,
        Weight, PriceAsIs, PriceWithTax, TotalPriceAsIs, TotalTaxValue, TotalPriceWithTax, TaxId, IsOffer,
        VarenrStegkodeModelnr, TilbudStartDato, TilbudSlutDato, IsPrinted
    FROM @List;
END
GO

-- New open order (online or table order).
CREATE PROCEDURE dbo.ImmediateBilagHeader_Add
    @Date datetime2(0),
    @SalgerID int,
    @KundeID int,
    @kreditId int,
    @ComputerId int,
    @Kontant decimal(18,2),
    @Dankort decimal(18,2),
    @Amount decimal(18,2),
    @Refund decimal(18,2),
    @Weight decimal(18,3),
    @NetAmount decimal(18,2),
    @VatAmount decimal(18,2),
    @Export bit,
    @ShowInkMoms bit,
    @IsOrderPayedInWP bit,
    @Comment nvarchar(max),
    @Comment2 nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.ImmediateBilagHeader ([Date], SalgerID, KundeID, kreditId, ComputerId, CompanyInformationId,
        Kontant, Dankort, Amount, Refund, NetAmount, VatAmount, Weight, Export, ShowInkMoms, IsPrinted,
        IsOrderPayedInWP, Comment, Comment2)
    VALUES (@Date, @SalgerID, @KundeID, @kreditId, @ComputerId,
        (SELECT TOP 1 Id FROM dbo.CompanyInformation ORDER BY Id DESC),
        @Kontant, @Dankort, @Amount, @Refund, @NetAmount, @VatAmount, @Weight, @Export, @ShowInkMoms, 0,
        @IsOrderPayedInWP, @Comment, @Comment2);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Lines of an open order; HeaderId holds the order id.
CREATE PROCEDURE dbo.ImmediateBilagLines_Add
    @List dbo.SaleLineToDBModel READONLY
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.ImmediateBilagLine (HeaderId, ItemId, ItemNumber, Description, Comment, Quantity, UnitId, UnitName,
        Weight, PriceAsIs, PriceWithTax, TotalPriceAsIs, TotalTaxValue, TotalPriceWithTax, TaxId, IsOffer,
        VarenrStegkodeModelnr, TilbudStartDato, TilbudSlutDato, IsPrinted)
    SELECT HeaderId, ItemId, ItemNumber, Description, Comment, Quantity, UnitId, UnitName,
        Weight, PriceAsIs, PriceWithTax, TotalPriceAsIs, TotalTaxValue, TotalPriceWithTax, TaxId, IsOffer,
        VarenrStegkodeModelnr, TilbudStartDato, TilbudSlutDato, IsPrinted
    FROM @List;
END
GO

-- Links the original receipt to its credit note.
CREATE PROCEDURE dbo.SaleHeader_UpdateCreditInvoice
    @Id int,
    @CreditId int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.SaleHeader SET kreditId = @CreditId WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.SaleHeader_UpdateIsPrinted
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.SaleHeader SET IsPrinted = 1 WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.ImmediateBilagHeader_UpdateIsPrinted
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.ImmediateBilagHeader SET IsPrinted = 1 WHERE Id = @Id;
END
GO

-- Marks all lines of an order as sent to the kitchen.
CREATE PROCEDURE dbo.ImmediateBilagLine_UpdateIsPrinted
    @HeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.ImmediateBilagLine SET IsPrinted = 1 WHERE HeaderId = @HeaderId;
END
GO

CREATE PROCEDURE dbo.ImmediateBilagHeader_UpdateIsOrderInProgress
    @HeaderId int,
    @IsOrderInProgress bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.ImmediateBilagHeader SET IsOrderInProgress = @IsOrderInProgress WHERE Id = @HeaderId;
END
GO

CREATE PROCEDURE dbo.ImmediateBilagHeader_UpdateIsOrderCompleted
    @InvoiceNo int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.ImmediateBilagHeader SET IsOrderCompleted = 1 WHERE Id = @InvoiceNo;
END
GO

-- Deletes an order; its lines go with it (ON DELETE CASCADE).
CREATE PROCEDURE dbo.ImmediateBilag_Delete
    @HeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.ImmediateBilagHeader WHERE Id = @HeaderId;
END
GO

-- Deletes the open orders saved against the table (a customer named @TableName); the table stays.
CREATE PROCEDURE dbo.Tables_DeleteByTableName
    @TableName nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    DELETE h
    FROM dbo.ImmediateBilagHeader h
    JOIN dbo.Customer c ON c.Id = h.KundeID
    WHERE c.Name = @TableName AND h.IsOrderCompleted = 0;
END
GO

CREATE PROCEDURE dbo.Payment_SaleHeader_Add
    @PaymentId int,
    @SaleHeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Payment_SaleHeader (PaymentId, SaleHeaderId) VALUES (@PaymentId, @SaleHeaderId);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.MobilePay_SaleHeader_Add
    @HeaderId int,
    @Reference nvarchar(200),
    @IdempotencyKey nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.MobilePay_SaleHeader (HeaderId, Reference, IdempotencyKey)
    VALUES (@HeaderId, @Reference, @IdempotencyKey);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.FlatPay_SaleHeader_Add
    @SaleHeaderId int,
    @CardScheme nvarchar(50),
    @FlatpayResponse nvarchar(max),
    @TransactionId nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.FlatPay_SaleHeader (SaleHeaderId, CardScheme, FlatpayResponse, TransactionId)
    VALUES (@SaleHeaderId, @CardScheme, @FlatpayResponse, @TransactionId);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- New gift card; @Date is the expiry date.
CREATE PROCEDURE dbo.GiftCardHeader_Add
    @CardNumber nvarchar(50),
    @Amount decimal(18,2),
    @Date datetime2(0) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.GiftCard (CardNumber, Amount, [Date]) VALUES (@CardNumber, @Amount, @Date);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.GiftCardLine_Add
    @SaleHeaderId int,
    @CardNumber nvarchar(50),
    @Amount decimal(18,2)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.GiftCardLine (SaleHeaderId, CardNumber, Amount) VALUES (@SaleHeaderId, @CardNumber, @Amount);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Copies the gift-card lines of the old receipt, negated, onto the credit note (once; the caller may call twice).
CREATE PROCEDURE dbo.GiftCard_Refund
    @OldInvoiceId int,
    @NewInvoiceId int
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM dbo.GiftCardLine WHERE SaleHeaderId = @NewInvoiceId)
        INSERT INTO dbo.GiftCardLine (SaleHeaderId, CardNumber, Amount)
        SELECT @NewInvoiceId, CardNumber, -Amount FROM dbo.GiftCardLine WHERE SaleHeaderId = @OldInvoiceId;
END
GO

-- Dictionary call: @Amount arrives as text "12.5", @Date as text with its quotes ('yyyy-MM-dd HH:mm:ss').
CREATE PROCEDURE dbo.GiftCard_Update
    @Id int,
    @CardNumber nvarchar(50) = NULL,
    @Amount decimal(18,2) = NULL,
    @Date nvarchar(30) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.GiftCard
    SET CardNumber = ISNULL(@CardNumber, CardNumber),
        Amount = ISNULL(@Amount, Amount),
        [Date] = ISNULL(CONVERT(datetime2(0), REPLACE(@Date, '''', ''), 120), [Date])
    WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.GiftCard_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.GiftCard WHERE Id = @Id;
END
GO

-- Copies the customer-account entries of the old receipt, negated, onto the credit note.
CREATE PROCEDURE dbo.CustomerLine_AddCredit
    @OldInvoiceId int,
    @NewInvoiceId int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.CustomerLine (CustomerId, Bilagnr, Dato, Title, Belob, Kommentar)
    SELECT CustomerId, @NewInvoiceId, SYSDATETIME(), Title, -Belob, Kommentar
    FROM dbo.CustomerLine WHERE Bilagnr = @OldInvoiceId;
END
GO

-- Dictionary call: @Price arrives as text "12.5".
CREATE PROCEDURE dbo.Offer_Add
    @Quantity int,
    @Price decimal(18,4),
    @StartDate datetime2(0),
    @EndDate datetime2(0) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Offer (Quantity, Price, StartDate, EndDate) VALUES (@Quantity, @Price, @StartDate, @EndDate);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Sets the item's offer; 0 removes it.
CREATE PROCEDURE dbo.Varelager_UpdateOffer
    @ItemId int,
    @OfferId int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Varelager SET OfferId = NULLIF(@OfferId, 0) WHERE Id = @ItemId;
END
GO

-- Customers, suppliers, purchases, accounts, users --------------------------------------------

-- New customer with the next customer number; returns the row as CustomerModel reads it.
CREATE PROCEDURE dbo.Customer_Add
    @Name nvarchar(255),
    @Address nvarchar(255),
    @City nvarchar(100),
    @PostalCode nvarchar(20),
    @Tlf nvarchar(50),
    @CVR nvarchar(50),
    @Website nvarchar(255),
    @Comments nvarchar(max),
    @Email nvarchar(255),
    @MaxKredit decimal(18,2),
    @KortId nvarchar(100),
    @WebPassword nvarchar(255),
    @PriceLevel int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Customer (CustomerID, Name, Address, City, PostalCode, Tlf, CVR, Website, Comments, Email,
        MaxKredit, KortId, WebPassword, PriceLevel, IsActive)
    SELECT ISNULL(MAX(CustomerID), 0) + 1, @Name, @Address, @City, @PostalCode, @Tlf, @CVR, @Website, @Comments, @Email,
        @MaxKredit, @KortId, @WebPassword, @PriceLevel, 1
    FROM dbo.Customer;
    DECLARE @Id int = SCOPE_IDENTITY();
    SELECT Id, CustomerID AS CustomerId, Name, Address, City, PostalCode, Tlf AS PhoneNo, CVR AS PersonalId,
        Website AS WebSite, Comments AS Comment, Email, MaxKredit AS MaxCredit, KortId AS CardId,
        WebPassword AS PasswordValue, PriceLevel, IsActive
    FROM dbo.Customer WHERE Id = @Id;
END
GO

-- Text fields left out (blank in the client) keep their value.
CREATE PROCEDURE dbo.Customer_Update
    @Id int,
    @CustomerID int,
    @Name nvarchar(255) = NULL,
    @Address nvarchar(255) = NULL,
    @City nvarchar(100) = NULL,
    @PostalCode nvarchar(20) = NULL,
    @Tlf nvarchar(50) = NULL,
    @CVR nvarchar(50) = NULL,
    @Website nvarchar(255) = NULL,
    @Comments nvarchar(max) = NULL,
    @Email nvarchar(255) = NULL,
    @MaxKredit decimal(18,2),
    @KortId nvarchar(100) = NULL,
    @WebPassword nvarchar(255) = NULL,
    @PriceLevel int,
    @IsActive bit = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Customer
    SET CustomerID = @CustomerID,
        Name = ISNULL(@Name, Name),
        Address = ISNULL(@Address, Address),
        City = ISNULL(@City, City),
        PostalCode = ISNULL(@PostalCode, PostalCode),
        Tlf = ISNULL(@Tlf, Tlf),
        CVR = ISNULL(@CVR, CVR),
        Website = ISNULL(@Website, Website),
        Comments = ISNULL(@Comments, Comments),
        Email = ISNULL(@Email, Email),
        MaxKredit = @MaxKredit,
        KortId = ISNULL(@KortId, KortId),
        WebPassword = ISNULL(@WebPassword, WebPassword),
        PriceLevel = @PriceLevel,
        IsActive = ISNULL(@IsActive, IsActive)
    WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.Supplier_Add
    @Name nvarchar(255),
    @Address nvarchar(255),
    @City nvarchar(100),
    @PostalCode nvarchar(20),
    @Tlf nvarchar(50),
    @CVR nvarchar(50),
    @Website nvarchar(255),
    @Comments nvarchar(max),
    @Email nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Supplier (Name, Address, City, PostalCode, Tlf, CVR, Website, Comments, Email)
    VALUES (@Name, @Address, @City, @PostalCode, @Tlf, @CVR, @Website, @Comments, @Email);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Dictionary call with the SupplierModel names; fields left out keep their value.
CREATE PROCEDURE dbo.Supplier_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @Address nvarchar(255) = NULL,
    @City nvarchar(100) = NULL,
    @PostalCode nvarchar(20) = NULL,
    @PhoneNo nvarchar(50) = NULL,
    @VatNo nvarchar(50) = NULL,
    @WebSite nvarchar(255) = NULL,
    @Comment nvarchar(max) = NULL,
    @Email nvarchar(255) = NULL,
    @IsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Supplier
    SET Name = ISNULL(@Name, Name),
        Address = ISNULL(@Address, Address),
        City = ISNULL(@City, City),
        PostalCode = ISNULL(@PostalCode, PostalCode),
        Tlf = ISNULL(@PhoneNo, Tlf),
        CVR = ISNULL(@VatNo, CVR),
        Website = ISNULL(@WebSite, Website),
        Comments = ISNULL(@Comment, Comments),
        Email = ISNULL(@Email, Email),
        IsActive = @IsActive
    WHERE Id = @Id;
END
GO

-- New purchase; @SupplierId 0 with a @SupplierName creates that supplier. Ids 0 = none.
CREATE PROCEDURE dbo.PurchaseHeader_Add
    @SupplierId int,
    @PaymentId int,
    @AccountId int,
    @Amount decimal(18,2),
    @Weight decimal(18,3),
    @CurrencyValue decimal(18,4),
    @TaxValue decimal(18,2),
    @IsIncludeTax bit,
    @InvoiceDate datetime2(0) = NULL,
    @PaymentDate datetime2(0) = NULL,
    @SupplierName nvarchar(255),
    @ExternalInvoiceNo nvarchar(100),
    @Comment nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    IF @SupplierId = 0 AND @SupplierName <> N''
    BEGIN
        INSERT INTO dbo.Supplier (Name) VALUES (@SupplierName);
        SET @SupplierId = SCOPE_IDENTITY();
    END
    INSERT INTO dbo.PurchaseHeader (SupplierId, PaymentId, AccountId, Amount, Weight, CurrencyValue, TaxValue,
        IsIncludeTax, InvoiceDate, PaymentDate, ExternalInvoiceNo, Comment)
    VALUES (NULLIF(@SupplierId, 0), NULLIF(@PaymentId, 0), NULLIF(@AccountId, 0), @Amount, @Weight, @CurrencyValue, @TaxValue,
        @IsIncludeTax, @InvoiceDate, @PaymentDate, @ExternalInvoiceNo, @Comment);
    DECLARE @Id int = SCOPE_IDENTITY();
    SELECT Id, Amount, Weight, CurrencyValue, TaxValue, IsIncludeTax, InvoiceDate, PaymentDate, ExternalInvoiceNo, Comment
    FROM dbo.PurchaseHeader WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.PurchaseHeader_Update
    @Id int,
    @SupplierId int,
    @PaymentId int,
    @AccountId int,
    @Amount decimal(18,2),
    @Weight decimal(18,3),
    @CurrencyValue decimal(18,4),
    @TaxValue decimal(18,2),
    @IsIncludeTax bit,
    @InvoiceDate datetime2(0) = NULL,
    @PaymentDate datetime2(0) = NULL,
    @SupplierName nvarchar(255),
    @ExternalInvoiceNo nvarchar(100),
    @Comment nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    IF @SupplierId = 0 AND @SupplierName <> N''
    BEGIN
        INSERT INTO dbo.Supplier (Name) VALUES (@SupplierName);
        SET @SupplierId = SCOPE_IDENTITY();
    END
    UPDATE dbo.PurchaseHeader
    SET SupplierId = NULLIF(@SupplierId, 0),
        PaymentId = NULLIF(@PaymentId, 0),
        AccountId = NULLIF(@AccountId, 0),
        Amount = @Amount,
        Weight = @Weight,
        CurrencyValue = @CurrencyValue,
        TaxValue = @TaxValue,
        IsIncludeTax = @IsIncludeTax,
        InvoiceDate = @InvoiceDate,
        PaymentDate = @PaymentDate,
        ExternalInvoiceNo = @ExternalInvoiceNo,
        Comment = @Comment
    WHERE Id = @Id;
    SELECT Id, Amount, Weight, CurrencyValue, TaxValue, IsIncludeTax, InvoiceDate, PaymentDate, ExternalInvoiceNo, Comment
    FROM dbo.PurchaseHeader WHERE Id = @Id;
END
GO

-- Deletes a purchase; its lines go with it (ON DELETE CASCADE).
CREATE PROCEDURE dbo.PurchaseHeader_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.PurchaseHeader WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.PurchaseLine_Add
    @HeaderId int,
    @ItemId int,
    @Quantity int,
    @BuyPrice decimal(18,4)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.PurchaseLine (HeaderId, ItemId, Quantity, BuyPrice) VALUES (@HeaderId, @ItemId, @Quantity, @BuyPrice);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.PurchaseLine_Delete
    @HeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.PurchaseLine WHERE HeaderId = @HeaderId;
END
GO

CREATE PROCEDURE dbo.Account_Add
    @Name nvarchar(255),
    @Moms bit,
    @IsIndOutPayment bit,
    @IsSaleItem bit
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Account (Name, Moms, IsIndOutPayment, IsSaleItem) VALUES (@Name, @Moms, @IsIndOutPayment, @IsSaleItem);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.Account_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Account WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.AccountantSentEmail_Add
    @QuarterStart datetime2(0),
    @QuarterEnd datetime2(0)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.AccountantSentEmail (QuarterStart, QuarterEnd) VALUES (@QuarterStart, @QuarterEnd);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.LoginInfo_Add
    @Name nvarchar(255),
    @UserName nvarchar(100),
    @Password nvarchar(255),
    @Language nvarchar(50),
    @Email nvarchar(255),
    @PhoneNo nvarchar(50),
    @Note nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.LoginInfo (Name, UserName, [Password], [Language], Email, PhoneNo, Note)
    VALUES (@Name, @UserName, @Password, @Language, @Email, @PhoneNo, @Note);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Dictionary call; fields left out keep their value.
CREATE PROCEDURE dbo.LoginInfo_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @UserName nvarchar(100) = NULL,
    @Password nvarchar(255) = NULL,
    @Language nvarchar(50) = NULL,
    @Email nvarchar(255) = NULL,
    @PhoneNo nvarchar(50) = NULL,
    @Note nvarchar(max) = NULL,
    @IsActive bit = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.LoginInfo
    SET Name = ISNULL(@Name, Name),
        UserName = ISNULL(@UserName, UserName),
        [Password] = ISNULL(@Password, [Password]),
        [Language] = ISNULL(@Language, [Language]),
        Email = ISNULL(@Email, Email),
        PhoneNo = ISNULL(@PhoneNo, PhoneNo),
        Note = ISNULL(@Note, Note),
        IsActive = ISNULL(@IsActive, IsActive)
    WHERE Id = @Id;
END
GO

-- Sets the rights of one user on one menu (adds the row when missing).
CREATE PROCEDURE dbo.UserRight_Update
    @UserId int,
    @Menu nvarchar(50),
    @Tab1 bit,
    @Tab2 bit,
    @Tab3 bit,
    @Tab4 bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.UserRight SET Tab1 = @Tab1, Tab2 = @Tab2, Tab3 = @Tab3, Tab4 = @Tab4
    WHERE UserId = @UserId AND Menu = @Menu;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.UserRight (UserId, Menu, Tab1, Tab2, Tab3, Tab4) VALUES (@UserId, @Menu, @Tab1, @Tab2, @Tab3, @Tab4);
END
GO

-- Cash reconciliation --------------------------------------------------------------------------

-- Opens a daily report for the register; returns KasserapportId.
CREATE PROCEDURE dbo.KasseAfstemning_Add
    @ComputerId int,
    @UserId int,
    @StartAmount decimal(18,2),
    @UserName nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.KasseAfstemning (Kasenr, StartBelob, OpenUserId, OpenName) VALUES (@ComputerId, @StartAmount, @UserId, @UserName);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Closes a daily report and writes its Z-report {"Lines":["label|value",...]} (printed by PrintFunctions.Print_Z).
-- Returns KasserapportId.
CREATE PROCEDURE dbo.KasseAl_Add
    @KasseAfstemningID int,
    @UserId int,
    @UserName nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.KasseAfstemning
    SET CloseDate = ISNULL(CloseDate, SYSDATETIME()),
        CloseUserId = ISNULL(@UserId, CloseUserId),
        CloseName = ISNULL(@UserName, CloseName)
    WHERE KasserapportId = @KasseAfstemningID;

    -- Totals of the register's receipts in the report period
    DECLARE @Count int, @Amount decimal(18,2), @Vat decimal(18,2), @Net decimal(18,2), @Cash decimal(18,2), @Card decimal(18,2);
    SELECT @Count = COUNT(s.Id),
        @Amount = ISNULL(SUM(s.Amount), 0),
        @Vat = ISNULL(SUM(s.VatAmount), 0),
        @Net = ISNULL(SUM(s.NetAmount), 0),
        @Cash = ISNULL(SUM(s.Kontant - s.Refund), 0),
        @Card = ISNULL(SUM(s.Dankort), 0)
    FROM dbo.KasseAfstemning k
    JOIN dbo.SaleHeader s ON s.ComputerId = k.Kasenr AND s.[Date] >= k.OpenDate AND s.[Date] <= k.CloseDate
    WHERE k.KasserapportId = @KasseAfstemningID;

    UPDATE dbo.KasseAfstemning
    SET ZReport = CONCAT(N'{"Lines":[',
        N'"Z-rapport|', KasserapportId, N'",',
        N'"Kasse|', Kasenr, N'",',
        N'"Åbnet|', FORMAT(OpenDate, N'dd-MM-yyyy HH:mm'), N'",',
        N'"Lukket|', FORMAT(CloseDate, N'dd-MM-yyyy HH:mm'), N'",',
        N'"Åbnet af|', STRING_ESCAPE(OpenName, 'json'), N'",',
        N'"Lukket af|', STRING_ESCAPE(CloseName, 'json'), N'",',
        N'"Startbeløb|', StartBelob, N'",',
        N'"Antal bonner|', @Count, N'",',
        N'"Omsætning inkl. moms|', @Amount, N'",',
        N'"Moms|', @Vat, N'",',
        N'"Omsætning ekskl. moms|', @Net, N'",',
        N'"Kontant|', @Cash, N'",',
        N'"Kort|', @Card, N'"]}')
    WHERE KasserapportId = @KasseAfstemningID;

    SELECT KasserapportId FROM dbo.KasseAfstemning WHERE KasserapportId = @KasseAfstemningID;
END
GO

-- Ends the open daily report of the register (see KasseAl_Add); returns KasserapportId.
CREATE PROCEDURE dbo.DailyReportEnd_Update
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Id int = (SELECT TOP 1 KasserapportId FROM dbo.KasseAfstemning
                       WHERE Kasenr = @ComputerId AND CloseDate IS NULL ORDER BY KasserapportId DESC);
    EXEC dbo.KasseAl_Add @KasseAfstemningID = @Id, @UserId = NULL, @UserName = NULL;
END
GO

-- New cash count, attached to the register's latest daily report.
CREATE PROCEDURE dbo.PengOptaling_Add
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @KasseAfstemningId int = (SELECT TOP 1 KasserapportId FROM dbo.KasseAfstemning
                                      WHERE Kasenr = @ComputerId ORDER BY KasserapportId DESC);
    INSERT INTO dbo.PengOptaling (ComputerId, KasseAfstemningId) VALUES (@ComputerId, @KasseAfstemningId);
    DECLARE @Id int = SCOPE_IDENTITY();
    UPDATE dbo.KasseAfstemning SET PengOptalingId = @Id WHERE KasserapportId = @KasseAfstemningId;
    SELECT @Id;
END
GO

CREATE PROCEDURE dbo.PengOptaling_Update
    @Id int,
    @Amount decimal(18,2),
    @UdenlandskeValutaType nvarchar(20),
    @UdenlandskeValutaValue int,
    @DankortOptaling decimal(18,2),
    @Comment nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.PengOptaling
    SET Amount = @Amount,
        UdenlandskeValutaType = @UdenlandskeValutaType,
        UdenlandskeValutaValue = @UdenlandskeValutaValue,
        DankortOptaling = @DankortOptaling,
        Comment = @Comment
    WHERE Id = @Id;
END
GO

-- One counted denomination (@PaymentId 0) or digital payment of a cash count.
CREATE PROCEDURE dbo.PengOptalingMoney_Add
    @PengOptalingId int,
    @MoneyId int,
    @Qty int,
    @Amount decimal(18,2),
    @PaymentId int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.PengOptalingMoney (PengOptalingId, MoneyId, Qty, Amount, PaymentId)
    VALUES (@PengOptalingId, @MoneyId, @Qty, @Amount, @PaymentId);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.PengOptalingMoney_Update
    @Id int,
    @Qty int,
    @Amount decimal(18,2)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.PengOptalingMoney SET Qty = @Qty, Amount = @Amount WHERE Id = @Id;
END
GO

-- Danish SAF-T cash-register events ------------------------------------------------------------

-- Called as EXEC text and with SqlCommand (ExecuteScalar cast to int).
CREATE PROCEDURE dbo.Event_Add
    @EventReportID int,
    @EventTypeID int,
    @TransID int,
    @EmpID int,
    @EventText nvarchar(max) = NULL,
    @ComputerID int,
    @EventAmount decimal(18,2)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Event (EventReportID, EventTypeID, TransID, EmpID, EventText, ComputerID, EventAmount)
    VALUES (@EventReportID, @EventTypeID, @TransID, @EmpID, @EventText, @ComputerID, @EventAmount);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- New X-report; called positionally: EXEC EventXReport_Add <computer id>.
CREATE PROCEDURE dbo.EventXReport_Add
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.EventReport (ComputerId, ReportType) VALUES (@ComputerId, 'X');
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Correction line attached to the register's latest report.
CREATE PROCEDURE dbo.EventReportCorrLine_Add
    @CorrLineType nvarchar(10),
    @CorrLineAmnt decimal(18,2),
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @EventReportId int = (SELECT TOP 1 Id FROM dbo.EventReport WHERE ComputerId = @ComputerId ORDER BY Id DESC);
    INSERT INTO dbo.EventReportCorrLine (EventReportId, CorrLineType, CorrLineAmnt) VALUES (@EventReportId, @CorrLineType, @CorrLineAmnt);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Signed cash transaction of a receipt. Nr, EmpID, TransAmntIn/Ex and TransDateTime are taken from
-- the SaleHeader row, the values the client signed.
CREATE PROCEDURE dbo.EventCashTransaction_Add
    @TransID int,
    @TransTypeId int,
    @AmntTp char(1),
    @Signature nvarchar(max),
    @KeyVersion nvarchar(50),
    @CertificateData nvarchar(max),
    @PaymentCodeId int,
    @ReceiptData nvarchar(max),
    @IsSignatureValid bit
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.EventCashTransaction (Nr, TransID, TransTypeId, AmntTp, EmpID, TransAmntIn, TransAmntEx, TransDateTime,
        PaymentCodeId, Signature, KeyVersion, CertificateData, ReceiptData, IsSignatureValid)
    SELECT Id, Id, @TransTypeId, @AmntTp, SalgerID, Amount, NetAmount, [Date],
        @PaymentCodeId, @Signature, @KeyVersion, @CertificateData, @ReceiptData, @IsSignatureValid
    FROM dbo.SaleHeader WHERE Id = @TransID;
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.EventCashTransactionLine_Add
    @List dbo.EventCashTransactionLineType READONLY
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.EventCashTransactionLine (EventCashtransactionId, LineID, LineType, AmntTp)
    SELECT EventCashtransactionId, LineID, LineType, AmntTp FROM @List;
END
GO
