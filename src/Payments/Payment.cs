/*
 * Persisted payment record tied to one customer and one work order. Its TotalAmount is the figure
 * MainViewModel sums for work order paid totals, customer balances and the daily income card.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SelvaTro.Customers;
using SelvaTro.WorkOrders;

namespace SelvaTro.Payments;

public class Payment
{
    public int Id { get; set; }
    public int CustomerId { get; set; }
    public int WorkOrderId { get; set; }
    public string ReceiptNo { get; set; } = "";
    public DateTime PaymentDate { get; set; } = DateTime.Now;
    public decimal PartAmount { get; set; }
    public decimal LaborAmount { get; set; }
    public decimal Discount { get; set; }
    public decimal VatAmount { get; set; }
    public decimal TotalAmount { get; set; }
    public string Method { get; set; } = "Nakit";
    public string Notes { get; set; } = "";

    public Customer? Customer { get; set; }
    public WorkOrder? WorkOrder { get; set; }
    /// <summary>
    /// Not stored in the database. Load fills these display fields from the loaded customers and
    /// work orders, leaving empty strings when no match exists.
    /// </summary>
    [NotMapped] public string CustomerName { get; set; } = "";
    [NotMapped] public string WorkOrderNo { get; set; } = "";
}
