-- Ixbenix database, step 5 of 5: the seed rows the program cannot run without.
-- Fixed ids here are used by the C# code (enums, constants, literal ids); do not renumber them.
USE Ixbenix;
GO

-- Countries (ids of Enums/SupportedCountries.cs) -------------------------------------------
INSERT INTO dbo.Country (Id, Name, IsRounding, IsTss, CountryCode, CountryCurrency, DecimalPlace) VALUES
    (1, N'Denmark', 1, 0, N'DK', N'DKK', 2),
    (2, N'Sweden', 0, 0, N'SE', N'SEK', 2),
    (3, N'Germany', 0, 1, N'DE', N'EUR', 2),
    (4, N'Great Britain', 0, 0, N'GB', N'GBP', 2),
    (5, N'Finland', 0, 0, N'FI', N'EUR', 2),
    (6, N'Kuwait', 0, 0, N'KW', N'KWD', 3),
    (7, N'Norway', 0, 0, N'NO', N'NOK', 2),
    (8, N'France', 0, 0, N'FR', N'EUR', 2),
    (9, N'Iraq', 0, 0, N'IQ', N'IQD', 3),
    -- countries with cash rounding of their own (Enums.SupportedCountry)
    (10, N'Latvia', 1, 0, N'LV', N'EUR', 2),
    (11, N'United States', 1, 0, N'US', N'USD', 2);

-- Danish coins and notes for the cash count (names must stay unique without spaces and dots)
INSERT INTO dbo.Money (CountryId, Name, Value, IsCoin) VALUES
    (1, N'50 øre', 0.50, 1),
    (1, N'1 kr', 1, 1),
    (1, N'2 kr', 2, 1),
    (1, N'5 kr', 5, 1),
    (1, N'10 kr', 10, 1),
    (1, N'20 kr', 20, 1),
    (1, N'50 kr', 50, 0),
    (1, N'100 kr', 100, 0),
    (1, N'200 kr', 200, 0),
    (1, N'500 kr', 500, 0),
    (1, N'1000 kr', 1000, 0);

-- Danish VAT: 1 = 25 % (default), 2 = 0 % (gift cards)
SET IDENTITY_INSERT dbo.Tax ON;
INSERT INTO dbo.Tax (Id, CountryId, Name, [Percent], DefaultTax) VALUES
    (1, 1, N'Moms 25%', 25.00, 1),
    (2, 1, N'Momsfri', 0.00, 0);
SET IDENTITY_INSERT dbo.Tax OFF;

-- Card terminals (ids of Common/SupportedTerminals.cs) --------------------------------------
INSERT INTO dbo.Terminal (Id, Name) VALUES
    (0, N'None'),
    (1, N'VerifoneP400'),
    (2, N'Verifone_VX820_Yomani'),
    (3, N'FlatPay'),
    (4, N'VexelPay');

-- Payments (ids of Common/SupportedPayments.cs). IsInternalPayment: paid through an integrated
-- terminal or MobilePay; IsRevenue 0: gift-card redemption (linked to receipts with item 105).
INSERT INTO dbo.Payment (Id, Name, IsActive, IsInternalPayment, IsRevenue) VALUES
    (1, N'DankortDenmark', 1, 1, 1),
    (2, N'MobilePayDenmark', 1, 1, 1),
    (3, N'Overførsel', 0, 0, 1),
    (4, N'DankortGermany', 0, 1, 1),
    (5, N'DankortFinland', 0, 1, 1),
    (6, N'Justeat', 0, 0, 1),
    (7, N'Gavekort', 1, 0, 0),
    (8, N'Wolt', 0, 0, 1),
    (9, N'Foodora', 0, 0, 1),
    (10, N'MobilePayWeb', 0, 1, 1),
    (11, N'WebShop', 0, 0, 1),
    (12, N'DankortSweden', 0, 1, 1),
    (13, N'MobilePaySweden', 0, 1, 1);

-- Verifone P400 admin services the code sends (ServiceIdentificationType names)
INSERT INTO dbo.VerifoneP400AdminFunction (Id, Name, IsActive) VALUES
    (1, N'OpenTerminal', 1),
    (2, N'ENDOFDAY', 1);

-- SAF-T event types: 1/2 looked up by PredefinedBasicID and EnglishDescription, 3/4 cash drawer
-- (CashDrawerHelper), 5-9 the EventType enum of PrintFunctions.AddEvent, 11 accountant e-mail.
INSERT INTO dbo.EventType (Id, BasicType, PredefinedBasicID, DanishDescription, EnglishDescription) VALUES
    (1, N'11', 11001, N'Salg', N'Sale'),
    (2, N'11', 11006, N'Retur', N'Returns'),
    (3, N'13', 13005, N'Åbn kasseskuffe', N'Open cash drawer'),
    (4, N'13', 13006, N'Luk kasseskuffe', N'Close cash drawer'),
    (5, N'13', 13012, N'Salgskvittering', N'Sales receipt'),
    (6, N'13', 13014, N'Kopi af kvittering', N'Copy receipt'),
    (7, N'13', 13013, N'Returkvittering', N'Return receipt'),
    (8, N'13', 13015, N'Proforma kvittering', N'Pro forma receipt'),
    (9, N'13', 13016, N'Udleveringskvittering', N'Delivery receipt'),
    (11, N'13', 13018, N'Andre rapporter', N'Other reports');

-- Units (2 = gram, weighed items) and the default barcode type ------------------------------
INSERT INTO dbo.Unit (Id, Name, DanishName) VALUES
    (1, N'Piece', N'Stk'),
    (2, N'Gram', N'G');

INSERT INTO dbo.BarcodeType (Id, Name) VALUES
    (1, N'EAN');

-- Switchable functions (CreditSale is on when the row exists; the others when Show = 1) ------
INSERT INTO dbo.FunctionLine (Name, Show) VALUES
    (N'SpecialPriceAutoChange', 0),
    (N'Export', 0),
    (N'CreditSale', 0);

-- Template items the sale screen loads by Varenr: 100 MainWindow.Divers, 101 MainWindow.Offer,
-- 104 gift-card sale, 105 gift-card redemption.
INSERT INTO dbo.Varelager (Varenr, Beskrivelse, Udsalgspris, Enhed, TaxId, UnitId, BarcodeTypeId, IsDefault) VALUES
    (100, N'Divers', 0, N'Stk', 1, 1, 1, 1),
    (101, N'Tilbud', 0, N'Stk', 1, 1, 1, 1),
    (104, N'Gavekort', 0, N'Stk', 2, 1, 1, 1),
    (105, N'Gavekort indløsning', 0, N'Stk', 2, 1, 1, 1);

-- Company (placeholder; readers take the last row) -------------------------------------------
INSERT INTO dbo.CompanyInformation (Navn, Adresse, City, Postnr, Tlfnr, Email, CVR, VarenrStegkodeModelnr, Country_Id) VALUES
    (N'Min Butik ApS', N'Butiksvej 1', N'København K', N'1000', N'12345678', N'info@example.dk', N'12345678', N'Varenr', 1);

-- Admin user and its rights (menu names are SupportedMenus member names) ----------------------
SET IDENTITY_INSERT dbo.LoginInfo ON;
INSERT INTO dbo.LoginInfo (Id, Name, UserName, [Password], [Language]) VALUES
    (1, N'Administrator', N'admin', N'1234', N'Danish');
SET IDENTITY_INSERT dbo.LoginInfo OFF;

INSERT INTO dbo.UserRight (UserId, Menu, Tab1, Tab2, Tab3, Tab4) VALUES
    (1, N'Sale', 1, 1, 1, 1),
    (1, N'DailyReport', 1, 1, 1, 1),
    (1, N'Group', 1, 1, 1, 1),
    (1, N'Item', 1, 1, 1, 1),
    (1, N'Reporting', 1, 1, 1, 1),
    (1, N'Customer', 1, 1, 1, 1),
    (1, N'Employee', 1, 1, 1, 1),
    (1, N'PaymentRegistration', 1, 1, 1, 1),
    (1, N'Supplier', 1, 1, 1, 1),
    (1, N'Offer', 1, 1, 1, 1),
    (1, N'GiftCard', 1, 1, 1, 1),
    (1, N'Settings', 1, 1, 1, 1),
    (1, N'BackUp', 1, 1, 1, 1);

-- Danish receipt and report texts (GlobalInfo.CountryLanguage); most are prefixes to a value --
INSERT INTO dbo.CountryLanguage (CountryId, [Key], Value) VALUES
    (1, N'Amount', N'Beløb'),
    (1, N'Card', N'Kort'),
    (1, N'Cash', N'Kontant '),
    (1, N'CopyInvoiceNo', N'Kopi af faktura nr. '),
    (1, N'Credit', N'Kredit '),
    (1, N'CreditNote', N'Kreditnota nr. '),
    (1, N'CreditNoteOfinvoice', N'Kreditnota for faktura nr. '),
    (1, N'CreditedinvoiceNote', N'Krediteret med kreditnota nr. '),
    (1, N'Currency', N'kr.'),
    (1, N'CustomerNo', N'Kundenr.: '),
    (1, N'Date', N'Dato: '),
    (1, N'DateFrom', N'Periode:'),
    (1, N'Description', N'Beskrivelse'),
    (1, N'Discount', N'Rabat '),
    (1, N'GiftCard', N'Gavekort '),
    (1, N'Id', N'Bilagsnr.'),
    (1, N'InvliceNo', N'Faktura nr. '),
    (1, N'ItemQuantity', N'Antal varer: '),
    (1, N'ModelNo', N'Modelnr.'),
    (1, N'No', N' nr. '),
    (1, N'Phone', N'Tlf.: '),
    (1, N'Price', N'Pris'),
    (1, N'ProcessedBy', N'Ekspedient: '),
    (1, N'Purchase', N'Køb'),
    (1, N'PurchaseVat', N'Købsmoms'),
    (1, N'Quantity', N'Antal'),
    (1, N'ReceiptNumber', N'Kvitteringsnr.'),
    (1, N'Refund', N'Byttepenge '),
    (1, N'RegistrationNo', N'CVR-nr.: '),
    (1, N'SalesTax', N'Salgsmoms'),
    (1, N'SlipNo', N'Følgeseddel nr. '),
    (1, N'SubtotalNet', N'Subtotal ekskl. moms '),
    (1, N'TotalVat', N'Moms i alt'),
    (1, N'TotalWeight', N'Total vægt: '),
    (1, N'TotalinclVAT', N'Total inkl. moms '),
    (1, N'Turnover', N'Omsætning'),
    (1, N'Unit', N'Enhed'),
    (1, N'Vat', N'Moms '),
    (1, N'VarenrStegkodeModelnr_Varenr', N'Varenr.'),
    (1, N'VarenrStegkodeModelnr_Modelnr', N'Modelnr.'),
    (1, N'VarenrStegkodeModelnr_Stregkode', N'Stregkode');

-- Screen messages read by key (Language_Get; message keys start with "m") --------------------
INSERT INTO dbo.Language (Window, Name, Danish, English) VALUES
    -- GlobalInfo: order types (m1-m3), item identity choices (m4-m6), price levels (m7-m17)
    (N'GlobalInfo', N'm1', N'Spis her', N'Eat in'),
    (N'GlobalInfo', N'm2', N'Take away', N'Take away'),
    (N'GlobalInfo', N'm3', N'Levering', N'Delivery'),
    (N'GlobalInfo', N'm4', N'Varenr', N'Varenr'),
    (N'GlobalInfo', N'm5', N'Modelnr', N'Modelnr'),
    (N'GlobalInfo', N'm6', N'Stregkode', N'Stregkode'),
    (N'GlobalInfo', N'm7', N'Normalpris', N'Normal price'),
    (N'GlobalInfo', N'm8', N'Specialpris 1', N'Special price 1'),
    (N'GlobalInfo', N'm9', N'Specialpris 2', N'Special price 2'),
    (N'GlobalInfo', N'm10', N'Specialpris 3', N'Special price 3'),
    (N'GlobalInfo', N'm11', N'Specialpris 4', N'Special price 4'),
    (N'GlobalInfo', N'm12', N'Specialpris 5', N'Special price 5'),
    (N'GlobalInfo', N'm13', N'Specialpris 6', N'Special price 6'),
    (N'GlobalInfo', N'm14', N'Specialpris 7', N'Special price 7'),
    (N'GlobalInfo', N'm15', N'Specialpris 8', N'Special price 8'),
    (N'GlobalInfo', N'm16', N'Specialpris 9', N'Special price 9'),
    (N'GlobalInfo', N'm17', N'Specialpris 10', N'Special price 10'),
    -- kasse (sale screen)
    (N'kasse', N'm5', N'Beløbet dækker ikke totalen.', N'The amount does not cover the total.'),
    -- Kunder (customers m1-m26, suppliers m28-m40)
    (N'Kunder', N'm1', N'Kort-id''et bruges allerede af ', N'The card id is already used by '),
    (N'Kunder', N'm2', N', kundenr. ', N', customer no. '),
    (N'Kunder', N'm4', N'Vælg en mappe.', N'Choose a folder.'),
    (N'Kunder', N'm5', N'Filen er gemt: ', N'The file was saved: '),
    (N'Kunder', N'm6', N'Der er ingen linjer at eksportere.', N'There are no lines to export.'),
    (N'Kunder', N'm11', N'Der er ingen linjer at udskrive.', N'There are no lines to print.'),
    (N'Kunder', N'm13', N'Kundenr:', N'Customer no.:'),
    (N'Kunder', N'm15', N'Kundenavn:', N'Customer name:'),
    (N'Kunder', N'm16', N'Bynavn:', N'City:'),
    (N'Kunder', N'm17', N'Navn:', N'Name:'),
    (N'Kunder', N'm18', N'Adresse:', N'Address:'),
    (N'Kunder', N'm19', N'Postnr:', N'Postal code:'),
    (N'Kunder', N'm20', N'Telefon:', N'Phone:'),
    (N'Kunder', N'm22', N'CVR/CPR-nr:', N'CVR/CPR no.:'),
    (N'Kunder', N'm23', N'Email:', N'Email:'),
    (N'Kunder', N'm24', N'Hjemmeside:', N'Website:'),
    (N'Kunder', N'm25', N'Max kredit:', N'Max credit:'),
    (N'Kunder', N'm26', N'Kort-id:', N'Card id:'),
    (N'Kunder', N'm28', N'Leverandørnr:', N'Supplier no.:'),
    (N'Kunder', N'm30', N'Leverandørnavn:', N'Supplier name:'),
    (N'Kunder', N'm31', N'Bynavn:', N'City:'),
    (N'Kunder', N'm32', N'Navn:', N'Name:'),
    (N'Kunder', N'm33', N'Adresse:', N'Address:'),
    (N'Kunder', N'm34', N'Postnr:', N'Postal code:'),
    (N'Kunder', N'm35', N'Telefon:', N'Phone:'),
    (N'Kunder', N'm37', N'CVR-nr:', N'CVR no.:'),
    (N'Kunder', N'm38', N'Email:', N'Email:'),
    (N'Kunder', N'm39', N'Hjemmeside:', N'Website:'),
    (N'Kunder', N'm40', N'Kort-id:', N'Card id:'),
    -- GaveKort (gift cards)
    (N'GaveKort', N'm7', N'Indtast kortnummer og et beløb over 0.', N'Enter a card number and an amount above 0.'),
    (N'GaveKort', N'm8', N'Udløbsdatoen skal være efter i dag. Tidligst: ', N'The expiry date must be after today. Earliest: '),
    -- KasseAfstemning (cash reconciliation)
    (N'KasseAfstemning', N'm19', N'Fejl ved frigivelse af objekt. ', N'Error while releasing an object. ');
GO

-- Web-shop settings: the keys the shop sync reads; Link is filled in on site.
INSERT INTO dbo.WP_WebService (Name, Link) VALUES
    ('WP_WebService_Pc_Id', NULL),
    ('WC_API_BaseUrl', NULL),
    ('WC_Api_Key', NULL),
    ('WC_Api_Secret', NULL),
    ('WP_API_BaseUrl', NULL),
    ('WP_Api_Runs_In_Seconds', NULL),
    ('WP_UserName', NULL),
    ('WP_ApplicationPassword', NULL),
    ('FtpUserName', NULL),
    ('FtpPassword', NULL),
    ('FTP_Image_Url', NULL),
    ('Http_Image_Url', NULL);
GO

-- Kinds of PosPlus log rows (Services/PosPlus/PosPlusApi.cs).
INSERT INTO dbo.Sweden_PosPlusEventType (Id, Name) VALUES
    (1, 'Request'),
    (2, 'Response'),
    (3, 'Error');
GO

-- Log-in screen messages (Pages/Login): m1-m4 answer a subscription request, m5 a failed log-in.
INSERT INTO dbo.[Language] (Window, Name, Danish, English) VALUES
    (N'Login', N'm1', N'Der er ingen internetforbindelse.', N'There is no internet connection.'),
    (N'Login', N'm2', N'Udfyld CVR, firmanavn, e-mail og telefon.', N'Fill in CVR, company name, e-mail and phone.'),
    (N'Login', N'm3', N'Abonnementet er oprettet. Du kan nu logge ind.', N'The subscription is registered. You can now log in.'),
    (N'Login', N'm4', N'Abonnementet kunne ikke oprettes.', N'The subscription could not be registered.'),
    (N'Login', N'm5', N'Forkert brugernavn eller adgangskode.', N'Wrong user name or password.');
GO

-- Restaurant tables: each is also a customer named as the table, which its orders are saved on.
INSERT INTO dbo.Tables (TableName) VALUES (N'T1'), (N'T2'), (N'T3'), (N'T4'), (N'T5'), (N'T6'), (N'T7'), (N'T8'), (N'T9'), (N'T10');
INSERT INTO dbo.Customer (CustomerID, Name) SELECT 1000 + Id, TableName FROM dbo.Tables;
GO
