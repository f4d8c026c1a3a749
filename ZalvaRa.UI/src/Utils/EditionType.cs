/*
 * Edition codes 1–4, numerically equal to the first four BalanceEditions values.
 */
namespace ZalvaRa.UI.Utils
{
    enum EditionType
    {
        Balance = 1,
        BalanceBudget = 2,
        BalanceAgro = 3,
        BalanceLibrary = 4
    }
}
