// Part of the stand-in for the Verifone VIM SDK (see Receipts.cs): the requests the program sends
// to the terminal, built with fluent builders. With no terminal to send them to, they keep no values.
using System;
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
        }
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
        public class Builder
        {
            public Builder Type(TokenType type) => this;

            public TokenRequest Build() => new TokenRequest();
        }
    }
}

namespace Verifone.Vim.Api.Parameters
{
    /// <summary>
    /// A purchase or a refund of an amount.
    /// </summary>
    public class TransactionParameters
    {
        public abstract class Builder<T> where T : Builder<T>
        {
            public T EcrId(string ecrId) => (T)this;

            public T EcrTransactionId(TransactionId transactionId) => (T)this;

            public T Amount(decimal amount) => (T)this;

            public T Currency(CurrencyType currency) => (T)this;

            public TransactionParameters Build() => new TransactionParameters();
        }

        public class PurchaseBuilder : Builder<PurchaseBuilder>
        {
            public PurchaseBuilder ForceOffline(bool forceOffline) => this;

            public PurchaseBuilder AddTokenRequest(TokenRequest tokenRequest) => this;
        }

        public class RefundBuilder : Builder<RefundBuilder>
        {
        }
    }

    /// <summary>
    /// Signs the till out of the terminal.
    /// </summary>
    public class LogoutParameters
    {
        public class Builder
        {
            public Builder EcrId(string ecrId) => this;

            public LogoutParameters Build() => new LogoutParameters();
        }
    }

    /// <summary>
    /// Stops the transaction in progress.
    /// </summary>
    public class AbortParameters
    {
        public class Builder
        {
            public Builder EcrId(string ecrId) => this;

            public AbortParameters Build() => new AbortParameters();
        }
    }

    /// <summary>
    /// An administrative service of the terminal, such as end of day.
    /// </summary>
    public class AdminParameters
    {
        public class Builder
        {
            public Builder EcrId(string ecrId) => this;

            public Builder ServiceIdentification(ServiceIdentificationType service) => this;

            public AdminParameters Build() => new AdminParameters();
        }
    }

    /// <summary>
    /// Asks the terminal for its reconciliation.
    /// </summary>
    public class ReconciliationParameters
    {
        public class Builder
        {
            public Builder EcrId(string ecrId) => this;

            public Builder ReconciliationType(ReconciliationType type) => this;

            public ReconciliationParameters Build() => new ReconciliationParameters();
        }
    }
}
