/*
 * FlatPay endpoint names; lowercase members make ToString return them exactly as written.
 */
namespace Ixbenix.Enums;

public enum SupportedFlatPayEndPoints
{
    transactionlistener = 1, //transactionlistener
    cancel = 2, //cancel
    guid = 3, //guid
    xreport = 4,
    zreport = 5
}
