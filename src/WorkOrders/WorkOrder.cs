/*
 * Work order row with its items and payments as EF Core navigation lists; customer name, plate and
 * paid total are NotMapped and not stored.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SelvaTro.Payments;

namespace SelvaTro.WorkOrders;

public class WorkOrder
{
    public int Id { get; set; }
    public string WorkOrderNo { get; set; } = "";
    public int CustomerId { get; set; }
    public int VehicleId { get; set; }
    public DateTime OpenedAt { get; set; } = DateTime.Now;
    public string Status { get; set; } = "";
    public string PlannedOperations { get; set; } = "";
    public decimal GrandTotal { get; set; }
    public DateTime? WarrantyEndsAt { get; set; }

    /// <summary>
    /// Initialized empty so Count reads zero, not throws, when no items are attached.
    /// </summary>
    public List<WorkOrderItem> Items { get; set; } = [];
    public List<Payment> Payments { get; set; } = [];
    [NotMapped] public string CustomerName { get; set; } = "";
    [NotMapped] public string Plate { get; set; } = "";
    [NotMapped] public decimal PaidTotal { get; set; }
}
