-- Ixbenix database, step 3 of 5: procedures for items and catalogue, touch buttons, stock count,
-- taxes, computer, company, payment integrations, PosPlus, Fiskaly, licence and language texts.
USE Ixbenix;
GO

-- Items ------------------------------------------------------------------------------------

-- New item with the next Varenr. Returns the new id.
CREATE PROCEDURE dbo.Item_Add
    @OfferId int,
    @VaegtIGram int,
    @TaxId int,
    @CategoryId int,
    @Row int,
    @Columnno int,
    @UnitId int,
    @BarcodeTypeId int,
    @Udsalgspris decimal(18,6),
    @SpecialPrice1 decimal(18,6),
    @SpecialPrice2 decimal(18,6),
    @SpecialPrice3 decimal(18,6),
    @SpecialPrice4 decimal(18,6),
    @SpecialPrice5 decimal(18,6),
    @SpecialPrice6 decimal(18,6),
    @SpecialPrice7 decimal(18,6),
    @SpecialPrice8 decimal(18,6),
    @SpecialPrice9 decimal(18,6),
    @SpecialPrice10 decimal(18,6),
    @VolumeILiter decimal(18,3),
    @IsActive bit,
    @Description nvarchar(500),
    @Modelnr nvarchar(100),
    @Barcode nvarchar(100),
    @Producent nvarchar(255),
    @Kommentar nvarchar(max),
    @Enhed nvarchar(10),
    @VareGrup nvarchar(255),
    @Passage nvarchar(100),
    @Ingredienser nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Varenr int = (SELECT ISNULL(MAX(Varenr), 0) + 1 FROM dbo.Varelager);
    INSERT INTO dbo.Varelager (Varenr, OfferId, VaegtIGram, TaxId, CategoryId, [Row], Columnno, UnitId, BarcodeTypeId,
        Udsalgspris, SpecialPrice1, SpecialPrice2, SpecialPrice3, SpecialPrice4, SpecialPrice5,
        SpecialPrice6, SpecialPrice7, SpecialPrice8, SpecialPrice9, SpecialPrice10, VolumeILiter, IsActive,
        Beskrivelse, Modelnr, Stregkode, Producent, Kommentar, Enhed, Varegruppe, Passage, Ingredienser)
    VALUES (@Varenr, @OfferId, @VaegtIGram, @TaxId, @CategoryId, @Row, @Columnno, @UnitId, @BarcodeTypeId,
        @Udsalgspris, @SpecialPrice1, @SpecialPrice2, @SpecialPrice3, @SpecialPrice4, @SpecialPrice5,
        @SpecialPrice6, @SpecialPrice7, @SpecialPrice8, @SpecialPrice9, @SpecialPrice10, @VolumeILiter, @IsActive,
        @Description, @Modelnr, @Barcode, @Producent, @Kommentar, @Enhed, @VareGrup, @Passage, @Ingredienser);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Saves the whole item as edited (the caller always sends every field).
CREATE PROCEDURE dbo.Item_Update
    @Id int,
    @OfferId int,
    @VaegtIGram int,
    @TaxId int,
    @CategoryId int,
    @Row int,
    @Columnno int,
    @UnitId int,
    @BarcodeTypeId int,
    @Udsalgspris decimal(18,6),
    @SpecialPrice1 decimal(18,6),
    @SpecialPrice2 decimal(18,6),
    @SpecialPrice3 decimal(18,6),
    @SpecialPrice4 decimal(18,6),
    @SpecialPrice5 decimal(18,6),
    @SpecialPrice6 decimal(18,6),
    @SpecialPrice7 decimal(18,6),
    @SpecialPrice8 decimal(18,6),
    @SpecialPrice9 decimal(18,6),
    @SpecialPrice10 decimal(18,6),
    @VolumeILiter decimal(18,3),
    @IsActive bit,
    @Description nvarchar(500),
    @Modelnr nvarchar(100),
    @Barcode nvarchar(100),
    @Producent nvarchar(255),
    @Kommentar nvarchar(max),
    @Enhed nvarchar(10),
    @VareGrup nvarchar(255),
    @Passage nvarchar(100),
    @Ingredienser nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Varelager SET
        WordPressIsSent = 0,
        OfferId = @OfferId,
        VaegtIGram = @VaegtIGram,
        TaxId = @TaxId,
        CategoryId = @CategoryId,
        [Row] = @Row,
        Columnno = @Columnno,
        UnitId = @UnitId,
        BarcodeTypeId = @BarcodeTypeId,
        Udsalgspris = @Udsalgspris,
        SpecialPrice1 = @SpecialPrice1,
        SpecialPrice2 = @SpecialPrice2,
        SpecialPrice3 = @SpecialPrice3,
        SpecialPrice4 = @SpecialPrice4,
        SpecialPrice5 = @SpecialPrice5,
        SpecialPrice6 = @SpecialPrice6,
        SpecialPrice7 = @SpecialPrice7,
        SpecialPrice8 = @SpecialPrice8,
        SpecialPrice9 = @SpecialPrice9,
        SpecialPrice10 = @SpecialPrice10,
        VolumeILiter = @VolumeILiter,
        IsActive = @IsActive,
        Beskrivelse = @Description,
        Modelnr = @Modelnr,
        Stregkode = @Barcode,
        Producent = @Producent,
        Kommentar = @Kommentar,
        Enhed = @Enhed,
        Varegruppe = @VareGrup,
        Passage = @Passage,
        Ingredienser = @Ingredienser
    WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Item_UpdatePrice
    @Id int,
    @Price decimal(18,6)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Varelager SET Udsalgspris = @Price, WordPressIsSent = 0 WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Fails (client gets -1) while touch buttons, bundles, purchases or stock counts still use the item.
CREATE PROCEDURE dbo.Item_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Varelager WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Marks the seeded template items: 100 Divers, 101 Offer, 104 and 105 gift card.
CREATE PROCEDURE dbo.Varelager_UpdateDefaultItem
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Varelager SET IsDefault = 1 WHERE Varenr IN (100, 101, 104, 105);
END
GO

CREATE PROCEDURE dbo.Item_Image_Add
    @ItemId int,
    @ImageName nvarchar(255),
    @Image varbinary(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Item_Image (ItemId, ImageName, Image) VALUES (@ItemId, @ImageName, @Image);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.ItemImage_DeleteByItemId
    @ItemId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Item_Image WHERE ItemId = @ItemId;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.ItemColor_Add
    @Item_Id int,
    @Color_Id int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.ItemColor (Item_Id, Color_Id) VALUES (@Item_Id, @Color_Id);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.ItemColor_DeleteByItemId
    @ItemId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.ItemColor WHERE Item_Id = @ItemId;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Item_NutritionalFact_AddOrUpdate
    @ItemId int,
    @NutritionalFactId int,
    @Value decimal(18,3)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Item_NutritionalFact SET Value = @Value
    WHERE ItemId = @ItemId AND NutritionalFactId = @NutritionalFactId;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.Item_NutritionalFact (ItemId, NutritionalFactId, Value) VALUES (@ItemId, @NutritionalFactId, @Value);
    SELECT 1;
END
GO

CREATE PROCEDURE dbo.Item_NutritionalFact_Delete
    @ItemId int,
    @NutritionalFactId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Item_NutritionalFact WHERE ItemId = @ItemId AND NutritionalFactId = @NutritionalFactId;
    SELECT @@ROWCOUNT;
END
GO

-- Returns the new link row (ItemParentChildModel).
CREATE PROCEDURE dbo.ItemParentChild_Add
    @ParentId int,
    @ChildId int,
    @Quantity int,
    @Price decimal(18,4)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.ItemParentChild (ParentId, ChildId, Quantity, Price) VALUES (@ParentId, @ChildId, @Quantity, @Price);
    SELECT Id, ParentId, ChildId, Quantity, Price FROM dbo.ItemParentChild WHERE Id = SCOPE_IDENTITY();
END
GO

CREATE PROCEDURE dbo.ItemParentChild_Delete
    @ParentId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.ItemParentChild WHERE ParentId = @ParentId;
    SELECT @@ROWCOUNT;
END
GO

-- Item groups, categories, producers ---------------------------------------------------------

CREATE PROCEDURE dbo.VareGruppe_Add
    @Navn nvarchar(255),
    @Description nvarchar(max),
    @IsActive bit,
    @ShowSubMenu bit,
    @Image varbinary(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.VareGruppe (Navn, Description, IsActive, ShowSubMenu, Image)
    VALUES (@Navn, @Description, @IsActive, @ShowSubMenu, @Image);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.VareGruppe_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @Description nvarchar(max) = NULL,
    @IsActive bit = NULL,
    @ShowSubMenu bit = NULL,
    @RemoveImage bit = NULL,
    @Image varbinary(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.VareGruppe SET
        WordPressIsSent = 0,
        Navn = ISNULL(@Name, Navn),
        Description = ISNULL(@Description, Description),
        IsActive = ISNULL(@IsActive, IsActive),
        ShowSubMenu = ISNULL(@ShowSubMenu, ShowSubMenu),
        Image = CASE WHEN @RemoveImage = 1 THEN NULL ELSE ISNULL(@Image, Image) END
    WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.VareGruppe_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.VareGruppe WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.WordPress_VareGruppe_Update
    @Id int,
    @WordPressId int,
    @WordPressIsSent bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.VareGruppe SET WordPressId = @WordPressId, WordPressIsSent = @WordPressIsSent WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.WordPress_Item_Update
    @Id int,
    @WordPressId int,
    @WordPressIsSent bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Varelager SET WordPressId = @WordPressId, WordPressIsSent = @WordPressIsSent WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.Category_Add
    @Name nvarchar(255),
    @Image varbinary(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Category (Name, Image) VALUES (@Name, @Image);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.Category_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @IsActive bit = NULL,
    @IsDeleteImage bit = NULL,
    @Image varbinary(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Category SET
        Name = ISNULL(@Name, Name),
        IsActive = ISNULL(@IsActive, IsActive),
        Image = CASE WHEN @IsDeleteImage = 1 THEN NULL ELSE ISNULL(@Image, Image) END
    WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Items of the category are left without a category.
CREATE PROCEDURE dbo.Category_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Varelager SET CategoryId = NULL WHERE CategoryId = @Id;
    DELETE FROM dbo.Category WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Producer_Add
    @Name nvarchar(255),
    @Image varbinary(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Producer (Name, Image) VALUES (@Name, @Image);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.Producer_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @IsActive bit = NULL,
    @IsDeleteImage bit = NULL,
    @Image varbinary(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Producer SET
        Name = ISNULL(@Name, Name),
        IsActive = ISNULL(@IsActive, IsActive),
        Image = CASE WHEN @IsDeleteImage = 1 THEN NULL ELSE ISNULL(@Image, Image) END
    WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Producer_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Producer WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Touch buttons ------------------------------------------------------------------------------

-- New header goes last in the queue.
CREATE PROCEDURE dbo.TouchHeader_Add
    @Name nvarchar(255),
    @Image varbinary(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.TouchHeader (Name, Image, Queue)
    SELECT @Name, @Image, ISNULL(MAX(Queue), 0) + 1 FROM dbo.TouchHeader;
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.TouchHeader_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @Image varbinary(max) = NULL,
    @RemoveImage bit = NULL,
    @IsVisible bit = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.TouchHeader SET
        Name = ISNULL(@Name, Name),
        Image = CASE WHEN @RemoveImage = 1 THEN NULL ELSE ISNULL(@Image, Image) END,
        IsVisible = ISNULL(@IsVisible, IsVisible)
    WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Moves the header to position @ToQueue; the headers in between shift one place.
CREATE PROCEDURE dbo.TouchHeader_UpdateQueue
    @Id int,
    @ToQueue int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @FromQueue int = (SELECT Queue FROM dbo.TouchHeader WHERE Id = @Id);
    UPDATE dbo.TouchHeader SET Queue = Queue + CASE WHEN @ToQueue < @FromQueue THEN 1 ELSE -1 END
    WHERE Id <> @Id
      AND Queue BETWEEN CASE WHEN @ToQueue < @FromQueue THEN @ToQueue ELSE @FromQueue END
                    AND CASE WHEN @ToQueue < @FromQueue THEN @FromQueue ELSE @ToQueue END;
    UPDATE dbo.TouchHeader SET Queue = @ToQueue WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Deletes the header with its buttons.
CREATE PROCEDURE dbo.TouchHeader_Delete
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Touchline WHERE TouchHeaderId = @Id;
    DELETE FROM dbo.TouchHeader WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- New button goes last in its header's queue.
CREATE PROCEDURE dbo.Touchline_Add
    @ItemId int,
    @Name nvarchar(255),
    @Image varbinary(max),
    @TouchHeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Touchline (ItemId, Name, Image, TouchHeaderId, Queue)
    SELECT @ItemId, @Name, @Image, @TouchHeaderId, ISNULL(MAX(Queue), 0) + 1
    FROM dbo.Touchline WHERE TouchHeaderId = @TouchHeaderId;
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Called with all parameters as text and with only the changed ones as typed parameters.
CREATE PROCEDURE dbo.Touchline_Update
    @Id int,
    @Name nvarchar(255) = NULL,
    @Image varbinary(max) = NULL,
    @RemoveImage bit = NULL,
    @IsVisible bit = NULL,
    @TouchHeaderId int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Touchline SET
        Name = ISNULL(@Name, Name),
        Image = CASE WHEN @RemoveImage = 1 THEN NULL ELSE ISNULL(@Image, Image) END,
        IsVisible = ISNULL(@IsVisible, IsVisible),
        TouchHeaderId = ISNULL(@TouchHeaderId, TouchHeaderId)
    WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Moves the button to position @ToQueue within its header; the buttons in between shift one place.
CREATE PROCEDURE dbo.Touchline_UpdateQueue
    @Id int,
    @ToQueue int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @FromQueue int, @TouchHeaderId int;
    SELECT @FromQueue = Queue, @TouchHeaderId = TouchHeaderId FROM dbo.Touchline WHERE Id = @Id;
    UPDATE dbo.Touchline SET Queue = Queue + CASE WHEN @ToQueue < @FromQueue THEN 1 ELSE -1 END
    WHERE TouchHeaderId = @TouchHeaderId AND Id <> @Id
      AND Queue BETWEEN CASE WHEN @ToQueue < @FromQueue THEN @ToQueue ELSE @FromQueue END
                    AND CASE WHEN @ToQueue < @FromQueue THEN @FromQueue ELSE @ToQueue END;
    UPDATE dbo.Touchline SET Queue = @ToQueue WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Touchline_Delete
    @ItemId int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Touchline WHERE ItemId = @ItemId;
END
GO

CREATE PROCEDURE dbo.Touchline_DeleteById
    @Id int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Touchline WHERE Id = @Id;
END
GO

-- Stock count, taxes ---------------------------------------------------------------------------

CREATE PROCEDURE dbo.LagerStatusStartEnd_Add
    @IsOpen bit
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.LagerStatusStartEnd (IsOpen) VALUES (@IsOpen);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.LagerStatusTemp_Add
    @ItemId int,
    @Quantity int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.LagerStatusTemp (ItemId, Quantity) VALUES (@ItemId, @Quantity);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Sets or clears the default flag; setting it clears the other taxes of the same country.
CREATE PROCEDURE dbo.Tax_Update
    @Id int,
    @IsDefaultTax bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Tax SET DefaultTax = CASE WHEN Id = @Id THEN @IsDefaultTax ELSE 0 END
    WHERE Id = @Id
       OR (@IsDefaultTax = 1 AND CountryId = (SELECT CountryId FROM dbo.Tax WHERE Id = @Id));
    SELECT @@ROWCOUNT;
END
GO

-- Computer, company ----------------------------------------------------------------------------

-- Adds the computer if missing and returns its row (ComputerModel).
CREATE PROCEDURE dbo.Computer_Add
    @ComputerName nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM dbo.Computer WHERE ComputerName = @ComputerName)
        INSERT INTO dbo.Computer (ComputerName) VALUES (@ComputerName);
    EXEC dbo.Computer_GetByName @ComputerName = @ComputerName;
END
GO

CREATE PROCEDURE dbo.Computer_Update
    @Id int,
    @PrinterNameA4 nvarchar(255),
    @PrinterKitchen nvarchar(255),
    @PrinterNameSmall nvarchar(255),
    @AutoOpenCashDrowerForCash bit,
    @AutoOpenCashDrowerForDankort bit,
    @SerialPortOfBlueTooth nvarchar(50),
    @SerialPortOfWeifgt nvarchar(50),
    @SerialPortOfLED nvarchar(50),
    @WeightName nvarchar(100),
    @AutoWeight bit,
    @ReceiptSize nvarchar(20),
    @Type bit,
    @Tax bit,
    @ReceiptFoder nvarchar(255),
    @ShowCustomerDisplay bit,
    @Dankort bit,
    @Omsatning bit,
    @AutoPrintPos bit,
    @AutoPrintKitchen bit,
    @TerminalId int,
    @DataGridSize int,
    @IsSAFT bit,
    @CashDrawerComPort nvarchar(50),
    @IsMobilePayIntegrated bit,
    @LabelPrinter29mm nvarchar(255),
    @LabelPrinter100mm nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Computer SET
        PrinterNameA4 = @PrinterNameA4,
        PrinterKitchen = @PrinterKitchen,
        PrinterNameSmall = @PrinterNameSmall,
        AutoOpenCashDrowerForCash = @AutoOpenCashDrowerForCash,
        AutoOpenCashDrowerForDankort = @AutoOpenCashDrowerForDankort,
        SerialPortOfBlueTooth = @SerialPortOfBlueTooth,
        SerialPortOfWeifgt = @SerialPortOfWeifgt,
        SerialPortOfLED = @SerialPortOfLED,
        WeightName = @WeightName,
        AutoWeight = @AutoWeight,
        ReceiptSize = @ReceiptSize,
        [Type] = @Type,
        Tax = @Tax,
        ReceiptFoder = @ReceiptFoder,
        ShowCustomerDisplay = @ShowCustomerDisplay,
        Dankort = @Dankort,
        Omsatning = @Omsatning,
        AutoPrintPos = @AutoPrintPos,
        AutoPrintKitchen = @AutoPrintKitchen,
        TerminalId = @TerminalId,
        DataGridSize = @DataGridSize,
        IsSAFT = @IsSAFT,
        CashDrawerComPort = @CashDrawerComPort,
        IsMobilePayIntegrated = @IsMobilePayIntegrated,
        LabelPrinter29mm = @LabelPrinter29mm,
        LabelPrinter100mm = @LabelPrinter100mm
    WHERE Id = @Id;
END
GO

CREATE PROCEDURE dbo.Computer_Update_GotTrial
    @ComputerName nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Computer SET IsGotTrialVersion = 1 WHERE ComputerName = @ComputerName;
END
GO

CREATE PROCEDURE dbo.Computer_EnableTss
    @Id int,
    @IsTss bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Computer SET IsTss = @IsTss WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Adds a new company row (readers take the last one). Returns the new id.
CREATE PROCEDURE dbo.CompanyInformation_Add
    @Navn nvarchar(255),
    @Adresse nvarchar(255),
    @City nvarchar(100),
    @Postnr nvarchar(20),
    @Tlfnr nvarchar(50),
    @Email nvarchar(255),
    @Hjemmeside nvarchar(255),
    @CVR nvarchar(50),
    @Pnr nvarchar(50),
    @Ean nvarchar(50),
    @Banknavn nvarchar(100),
    @Kontonr nvarchar(50),
    @Image varbinary(max),
    @WeightUnit nvarchar(20),
    @VarenrStegkodeModelnr nvarchar(20),
    @KasseAfstemningMedKredit bit,
    @KasseAfstemningMedBetalGlaeld bit,
    @Country_Id int,
    @EmailPassword nvarchar(255),
    @BackupFolder nvarchar(255),
    @EmailPort int,
    @SmtpClient nvarchar(255),
    @EmailBody nvarchar(max),
    @FlatPayPortalUserName nvarchar(255),
    @FlatPayPortalPassword nvarchar(255),
    @Number nvarchar(50),
    @Building nvarchar(50),
    @AdditionalAddressDetails nvarchar(255),
    @Region nvarchar(100),
    @CertificatePassword nvarchar(255),
    @CertificateFileName nvarchar(255),
    @AccountantEmail nvarchar(255),
    @PurchaseFolder nvarchar(255),
    @BackupTimerInMinutes int
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.CompanyInformation (Navn, Adresse, City, Postnr, Tlfnr, Email, Hjemmeside, CVR, Pnr, Ean,
        Banknavn, Kontonr, Image, WeightUnit, VarenrStegkodeModelnr, KasseAfstemningMedKredit,
        KasseAfstemningMedBetalGlaeld, Country_Id, EmailPassword, BackupFolder, EmailPort, SmtpClient, EmailBody,
        FlatPayPortalUserName, FlatPayPortalPassword, Number, Building, AdditionalAddressDetails, Region,
        CertificatePassword, CertificateFileName, AccountantEmail, PurchaseFolder, BackupTimerInMinutes)
    VALUES (@Navn, @Adresse, @City, @Postnr, @Tlfnr, @Email, @Hjemmeside, @CVR, @Pnr, @Ean,
        @Banknavn, @Kontonr, @Image, @WeightUnit, @VarenrStegkodeModelnr, @KasseAfstemningMedKredit,
        @KasseAfstemningMedBetalGlaeld, @Country_Id, @EmailPassword, @BackupFolder, @EmailPort, @SmtpClient, @EmailBody,
        @FlatPayPortalUserName, @FlatPayPortalPassword, @Number, @Building, @AdditionalAddressDetails, @Region,
        @CertificatePassword, @CertificateFileName, @AccountantEmail, @PurchaseFolder, @BackupTimerInMinutes);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Card terminals and payment integrations ----------------------------------------------------

-- Replaces the computer's card-terminal settings. Returns the new id.
CREATE PROCEDURE dbo.DankortInfo_Add
    @ComputerId int,
    @Administration nvarchar(100),
    @AuthCode nvarchar(100),
    @Currency nvarchar(10),
    @Fee bit,
    @Gratuity nvarchar(50),
    @KeyEntry bit,
    @Param1 nvarchar(255),
    @Password nvarchar(100),
    @Refnr nvarchar(100),
    @Token nvarchar(255),
    @Type nvarchar(50),
    @FeeAmount decimal(18,2)
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.DankortInfo WHERE Pc_Id = @ComputerId;
    INSERT INTO dbo.DankortInfo (Pc_Id, Administration, AuthCode, Currency, Fee, Gratuity, KeyEntry, Param1,
        [Password], Refnr, Token, [Type], FeeAmount)
    VALUES (@ComputerId, @Administration, @AuthCode, @Currency, @Fee, @Gratuity, @KeyEntry, @Param1,
        @Password, @Refnr, @Token, @Type, @FeeAmount);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.FlatPay_Add
    @ComputerId int,
    @Tid nvarchar(100),
    @GuId nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.FlatPay (ComputerId, Tid, GuId) VALUES (@ComputerId, @Tid, @GuId);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

CREATE PROCEDURE dbo.FlatPay_Update
    @ComputerId int,
    @Tid nvarchar(100),
    @GuId nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.FlatPay SET Tid = @Tid, GuId = @GuId WHERE ComputerId = @ComputerId;
    SELECT @@ROWCOUNT;
END
GO

-- Saves the MobilePay settings (adds the row when there is none yet) and returns it.
CREATE PROCEDURE dbo.MobilePay_UPDATE
    @Id int,
    @ClientId varchar(255),
    @ClientSecret varchar(255),
    @SubscriptionKey varchar(255),
    @MerchantSerialNumber varchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM dbo.MobilePay WHERE Id = @Id)
        UPDATE dbo.MobilePay SET ClientId = @ClientId, ClientSecret = @ClientSecret,
            SubscriptionKey = @SubscriptionKey, MerchantSerialNumber = @MerchantSerialNumber
        WHERE Id = @Id;
    ELSE
    BEGIN
        INSERT INTO dbo.MobilePay (ClientId, ClientSecret, SubscriptionKey, MerchantSerialNumber)
        VALUES (@ClientId, @ClientSecret, @SubscriptionKey, @MerchantSerialNumber);
        SET @Id = CAST(SCOPE_IDENTITY() AS int);
    END
    SELECT Id, BaseUrl, ClientId, ClientSecret, SubscriptionKey, MerchantSerialNumber
    FROM dbo.MobilePay WHERE Id = @Id;
END
GO

-- Saves the computer's VexelPay settings and returns them (VexelPayModel).
CREATE PROCEDURE dbo.VexelPay_Update
    @BaseUrl varchar(255),
    @Tid varchar(100),
    @AuthToken varchar(max),
    @Ipaddress varchar(100),
    @ComputerId int,
    @Mac varchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.VexelPay SET BaseUrl = @BaseUrl, Tid = @Tid, AuthToken = @AuthToken, IpAddress = @Ipaddress, Mac = @Mac
    WHERE ComputerId = @ComputerId;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.VexelPay (ComputerId, BaseUrl, Tid, AuthToken, IpAddress, Mac)
        VALUES (@ComputerId, @BaseUrl, @Tid, @AuthToken, @Ipaddress, @Mac);
    SELECT BaseUrl, Tid, AuthToken, IpAddress, Mac FROM dbo.VexelPay WHERE ComputerId = @ComputerId;
END
GO

CREATE PROCEDURE dbo.WP_WebService_Update
    @Id int,
    @Link varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.WP_WebService SET Link = @Link WHERE Id = @Id;
    SELECT Id, Name, Link FROM dbo.WP_WebService WHERE Id = @Id;
END
GO

-- PosPlus (Sweden) -------------------------------------------------------------------------------

CREATE PROCEDURE dbo.Sweden_PosPlusBase_Update
    @ComputerId int,
    @CashRegisterName varchar(255),
    @BaseUrl varchar(255),
    @CorporateId varchar(100),
    @User varchar(100),
    @Password varchar(255),
    @AuthToken varchar(max),
    @ApplicationPackage varchar(255),
    @ControlUnitSerial varchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Sweden_PosPlusBase SET CashRegisterName = @CashRegisterName, BaseUrl = @BaseUrl,
        CorporateId = @CorporateId, [User] = @User, [Password] = @Password, AuthToken = @AuthToken,
        ApplicationPackage = @ApplicationPackage, ControlUnitSerial = @ControlUnitSerial
    WHERE ComputerId = @ComputerId;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.Sweden_PosPlusBase (ComputerId, CashRegisterName, BaseUrl, CorporateId, [User], [Password],
            AuthToken, ApplicationPackage, ControlUnitSerial)
        VALUES (@ComputerId, @CashRegisterName, @BaseUrl, @CorporateId, @User, @Password,
            @AuthToken, @ApplicationPackage, @ControlUnitSerial);
    SELECT 1;
END
GO

-- Event type 0 is stored as no event type.
CREATE PROCEDURE dbo.Sweden_PosPlusLog_Add
    @ComputerId int,
    @ReceiptNumber int,
    @Name varchar(255),
    @Description varchar(max),
    @Sweden_PosPlusEventTypeId int,
    @RequestModel nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Sweden_PosPlusLog (ComputerId, ReceiptNumber, Name, Description, Sweden_PosPlusEventTypeId, RequestModel)
    VALUES (@ComputerId, @ReceiptNumber, @Name, @Description, NULLIF(@Sweden_PosPlusEventTypeId, 0), @RequestModel);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Takes the computer's next PosPlus receipt number and returns the new row (PosPlusSaleHeader).
CREATE PROCEDURE dbo.Sweden_PosPlus_SaleHeader_Add
    @ComputerId int,
    @InvoiceDate datetime2(0)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Sweden_PosPlus_SaleHeader (ComputerId, ReceiptNumber, InvoiceDate)
    SELECT @ComputerId, ISNULL(MAX(ReceiptNumber), 0) + 1, @InvoiceDate
    FROM dbo.Sweden_PosPlus_SaleHeader WHERE ComputerId = @ComputerId;
    SELECT Id, ComputerId, ReceiptNumber, InvoiceDate, SaleHeaderId, PosPlusResponse
    FROM dbo.Sweden_PosPlus_SaleHeader WHERE Id = SCOPE_IDENTITY();
END
GO

CREATE PROCEDURE dbo.Sweden_PosPlus_SaleHeader_UpdateResponse
    @Id int,
    @PosPlusResponse nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Sweden_PosPlus_SaleHeader SET PosPlusResponse = @PosPlusResponse WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Sweden_PosPlus_SaleHeader_UpdateSaleHeaderId
    @Id int,
    @SaleHeaderId int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Sweden_PosPlus_SaleHeader SET SaleHeaderId = @SaleHeaderId WHERE Id = @Id;
    SELECT @@ROWCOUNT;
END
GO

-- Fiskaly (Germany) ----------------------------------------------------------------------------

-- Makes sure the shared setting row and the computer's row exist. Returns the setting id.
CREATE PROCEDURE dbo.FiskalySetting_Add
    @ComputerId int
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM dbo.FiskalySetting)
        INSERT INTO dbo.FiskalySetting DEFAULT VALUES;
    IF NOT EXISTS (SELECT 1 FROM dbo.FiskalyComputerSetting WHERE ComputerId = @ComputerId)
        INSERT INTO dbo.FiskalyComputerSetting (ComputerId) VALUES (@ComputerId);
    SELECT TOP (1) Id FROM dbo.FiskalySetting ORDER BY Id;
END
GO

-- Updates the shared setting row; parameters left out keep their value.
CREATE PROCEDURE dbo.FiskalySetting_Update
    @API_KEY nvarchar(255) = NULL,
    @API_SECRET nvarchar(255) = NULL,
    @Token nvarchar(max) = NULL,
    @Tss_Id nvarchar(100) = NULL,
    @AdminPuk nvarchar(100) = NULL,
    @Admin_Pin nvarchar(100) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.FiskalySetting SET
        API_KEY = ISNULL(@API_KEY, API_KEY),
        API_SECRET = ISNULL(@API_SECRET, API_SECRET),
        Token = ISNULL(@Token, Token),
        Tss_Id = ISNULL(@Tss_Id, Tss_Id),
        AdminPuk = ISNULL(@AdminPuk, AdminPuk),
        Admin_Pin = ISNULL(@Admin_Pin, Admin_Pin);
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.FiskalyComputerSetting_AddOrUpdate
    @ComputerId int,
    @ClientId varchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.FiskalyComputerSetting SET ClientId = @ClientId WHERE ComputerId = @ComputerId;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.FiskalyComputerSetting (ComputerId, ClientId) VALUES (@ComputerId, @ClientId);
    SELECT 1;
END
GO

CREATE PROCEDURE dbo.Fiskaly_SaleHeader_StartTransaction
    @PcId bigint,
    @TxRevision bigint,
    @TransactionId varchar(100),
    @StartDate datetime2(0),
    @State varchar(20)
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.Fiskaly_SaleHeader (PcId, TxRevision, TransactionId, StartDate, State)
    VALUES (@PcId, @TxRevision, @TransactionId, @StartDate, @State);
    SELECT CAST(SCOPE_IDENTITY() AS int);
END
GO

-- Header id 0 keeps the receipt already linked.
CREATE PROCEDURE dbo.Fiskaly_SaleHeader_FinishTransaction
    @PcId int,
    @TxRevision bigint,
    @TransactionId varchar(100),
    @EndDate datetime2(0),
    @State varchar(20),
    @HeaderId int,
    @QR nvarchar(max),
    @ReceiptType varchar(30)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Fiskaly_SaleHeader SET
        TxRevision = @TxRevision,
        EndDate = @EndDate,
        State = @State,
        HeaderId = ISNULL(NULLIF(@HeaderId, 0), HeaderId),
        QR = @QR,
        ReceiptType = @ReceiptType
    WHERE PcId = @PcId AND TransactionId = @TransactionId;
    SELECT @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.Fiskaly_SaleHeader_UpdateHeaderId
    @PcId int,
    @HeaderId int,
    @TransactionId varchar(100)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Fiskaly_SaleHeader SET HeaderId = @HeaderId WHERE PcId = @PcId AND TransactionId = @TransactionId;
    SELECT @@ROWCOUNT;
END
GO

-- Licence ----------------------------------------------------------------------------------------

-- Saves the computer's licence key and returns the row (DalModel). Ids sent as 0 keep their value.
CREATE PROCEDURE dbo.Dal_Update
    @ComputerId int,
    @ApplicationId int,
    @ActivationTypeId int,
    @Date nvarchar(100),
    @ApplicationKey nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Dal SET
        ApplicationId = ISNULL(NULLIF(@ApplicationId, 0), ApplicationId),
        ActivationTypeId = ISNULL(NULLIF(@ActivationTypeId, 0), ActivationTypeId),
        [Date] = @Date,
        ApplicationKey = @ApplicationKey
    WHERE ComputerId = @ComputerId;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.Dal (ComputerId, ApplicationId, ActivationTypeId, [Date], ApplicationKey)
        VALUES (@ComputerId, @ApplicationId, @ActivationTypeId, @Date, @ApplicationKey);
    SELECT Id, ComputerId, ApplicationId, ActivationTypeId, MotherboardId, SerialNumber, [Date], ApplicationIdName, ApplicationKey
    FROM dbo.Dal WHERE ComputerId = @ComputerId;
END
GO

-- Language texts -----------------------------------------------------------------------------------

-- Texts of one window in the user's language: Name and the text AS Language.
CREATE PROCEDURE dbo.Language_Get
    @Window nvarchar(100),
    @UserLanguage nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name,
        CASE @UserLanguage
            WHEN N'Danish' THEN Danish
            WHEN N'English' THEN English
            WHEN N'German' THEN German
            WHEN N'Finnish' THEN Finnish
            WHEN N'Swedish' THEN Swedish
            WHEN N'Arabic' THEN Arabic
            WHEN N'Turkish' THEN Turkish
            WHEN N'Urdu' THEN Urdu
        END AS [Language]
    FROM dbo.[Language]
    WHERE Window = @Window;
END
GO

-- Sets one text; @Language names the language column.
CREATE PROCEDURE dbo.Language_Update
    @Id int,
    @Text nvarchar(max),
    @Language varchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.[Language] SET
        Danish = CASE WHEN @Language = 'Danish' THEN @Text ELSE Danish END,
        English = CASE WHEN @Language = 'English' THEN @Text ELSE English END,
        German = CASE WHEN @Language = 'German' THEN @Text ELSE German END,
        Finnish = CASE WHEN @Language = 'Finnish' THEN @Text ELSE Finnish END,
        Swedish = CASE WHEN @Language = 'Swedish' THEN @Text ELSE Swedish END,
        Arabic = CASE WHEN @Language = 'Arabic' THEN @Text ELSE Arabic END,
        Turkish = CASE WHEN @Language = 'Turkish' THEN @Text ELSE Turkish END,
        Urdu = CASE WHEN @Language = 'Urdu' THEN @Text ELSE Urdu END
    WHERE Id = @Id;
END
GO
