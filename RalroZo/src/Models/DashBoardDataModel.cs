/*
 * Carries dashboard totals as decimals plus the latest cash and bank values. Each of those has a
 * nullable DateTime and a separate nullable local-format string for the same date.
 */
using System;
using Utils;

namespace RalroZo.Models
{
    public class DashBoardDataModel
    {
        public decimal BankRemained { get; set; }
        public decimal CashRemained { get; set; }
        public decimal ThisMonthSale { get; set; }
        public decimal LastMonthSalePercent { get; set; }
        public decimal LastBankValue { get; set; }
        public decimal LastCashValue { get; set; }
        public DateTime? LastCashDate { get; set; }
        public DateTime? LastBankDate { get; set; }
        public string? LastCashDateLocal { get; set; }
        public string? LastBankDateLocal { get; set; }
    }
}
