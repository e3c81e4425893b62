// Part of the stand-in for the Verifone VIM SDK (see Receipts.cs): the requests the program sends
// to the terminal, built with fluent builders.
using System;
using System.Collections.Generic;
using Verifone.Vim.Api.Common;
using Verifone.Vim.Api.Common.Token;

namespace Verifone.Vim.Api.Common
{
    public enum CurrencyType
    {
        DKK,
        SEK,
        NOK,
        EUR,
        GBP,
        USD,
        KWD,
        IQD,
    }

    public enum ServiceIdentificationType
    {
        OpenTerminal,
        ENDOFDAY,
    }

    public enum ReconciliationType
    {
        Reconciliation,
    }

    /// <summary>
    /// The till's own id of a transaction: its ECR id and the time it was started.
    /// </summary>
    public class TransactionId
    {
        public TransactionId(string ecrId, DateTime time)
        {
            EcrId = ecrId;
            Time = time;
        }

        public string EcrId { get; }
        public DateTime Time { get; }
    }
}

namespace Verifone.Vim.Api.Common.Token
{
    public enum TokenType
    {
        PAN_EXPIRY,
        NorwayLoyalty,
    }

    /// <summary>
    /// Asks the terminal to return a token of the card with the transaction.
    /// </summary>
    public class TokenRequest
    {
        public TokenType Type { get; private set; }

        public class Builder
        {
            private readonly TokenRequest _request = new TokenRequest();

            public Builder Type(TokenType type)
            {
                _request.Type = type;
                return this;
            }

            public TokenRequest Build() => _request;
        }
    }
}

namespace Verifone.Vim.Api.Parameters
{
    public enum TransactionType
    {
        Purchase,
        Refund,
    }

    /// <summary>
    /// A purchase or a refund of an amount.
    /// </summary>
    public class TransactionParameters
    {
        public TransactionType Type { get; private set; }
        public string EcrId { get; private set; }
        public bool ForceOffline { get; private set; }
        public TransactionId EcrTransactionId { get; private set; }
        public decimal Amount { get; private set; }
        public CurrencyType Currency { get; private set; }
        public List<TokenRequest> TokenRequests { get; } = new List<TokenRequest>();

        public abstract class Builder<T> where T : Builder<T>
        {
            protected readonly TransactionParameters Parameters = new TransactionParameters();

            public T EcrId(string ecrId)
            {
                Parameters.EcrId = ecrId;
                return (T)this;
            }

            public T EcrTransactionId(TransactionId transactionId)
            {
                Parameters.EcrTransactionId = transactionId;
                return (T)this;
            }

            public T Amount(decimal amount)
            {
                Parameters.Amount = amount;
                return (T)this;
            }

            public T Currency(CurrencyType currency)
            {
                Parameters.Currency = currency;
                return (T)this;
            }

            public TransactionParameters Build() => Parameters;
        }

        public class PurchaseBuilder : Builder<PurchaseBuilder>
        {
            public PurchaseBuilder()
            {
                Parameters.Type = TransactionType.Purchase;
            }

            public PurchaseBuilder ForceOffline(bool forceOffline)
            {
                Parameters.ForceOffline = forceOffline;
                return this;
            }

            public PurchaseBuilder AddTokenRequest(TokenRequest tokenRequest)
            {
                Parameters.TokenRequests.Add(tokenRequest);
                return this;
            }
        }

        public class RefundBuilder : Builder<RefundBuilder>
        {
            public RefundBuilder()
            {
                Parameters.Type = TransactionType.Refund;
            }
        }
    }

    /// <summary>
    /// Signs the till out of the terminal.
    /// </summary>
    public class LogoutParameters
    {
        public string EcrId { get; private set; }

        public class Builder
        {
            private readonly LogoutParameters _parameters = new LogoutParameters();

            public Builder EcrId(string ecrId)
            {
                _parameters.EcrId = ecrId;
                return this;
            }

            public LogoutParameters Build() => _parameters;
        }
    }

    /// <summary>
    /// Stops the transaction in progress.
    /// </summary>
    public class AbortParameters
    {
        public string EcrId { get; private set; }

        public class Builder
        {
            private readonly AbortParameters _parameters = new AbortParameters();

            public Builder EcrId(string ecrId)
            {
                _parameters.EcrId = ecrId;
                return this;
            }

            public AbortParameters Build() => _parameters;
        }
    }

    /// <summary>
    /// An administrative service of the terminal, such as end of day.
    /// </summary>
    public class AdminParameters
    {
        public string EcrId { get; private set; }
        public ServiceIdentificationType ServiceIdentification { get; private set; }

        public class Builder
        {
            private readonly AdminParameters _parameters = new AdminParameters();

            public Builder EcrId(string ecrId)
            {
                _parameters.EcrId = ecrId;
                return this;
            }

            public Builder ServiceIdentification(ServiceIdentificationType service)
            {
                _parameters.ServiceIdentification = service;
                return this;
            }

            public AdminParameters Build() => _parameters;
        }
    }

    /// <summary>
    /// Asks the terminal for its reconciliation.
    /// </summary>
    public class ReconciliationParameters
    {
        public string EcrId { get; private set; }
        public ReconciliationType ReconciliationType { get; private set; }

        public class Builder
        {
            private readonly ReconciliationParameters _parameters = new ReconciliationParameters();

            public Builder EcrId(string ecrId)
            {
                _parameters.EcrId = ecrId;
                return this;
            }

            public Builder ReconciliationType(ReconciliationType type)
            {
                _parameters.ReconciliationType = type;
                return this;
            }

            public ReconciliationParameters Build() => _parameters;
        }
    }
}
