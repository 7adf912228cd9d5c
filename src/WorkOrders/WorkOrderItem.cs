/*
 * Work order line linked by WorkOrderId; WorkOrderNo is NotMapped, and CreatedAt defaults to local
 * time now.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvaTro.WorkOrders;

public class WorkOrderItem
{
    public int Id { get; set; }
    public int WorkOrderId { get; set; }
    public string ItemType { get; set; } = "";
    public string Description { get; set; } = "";
    public DateTime CreatedAt { get; set; } = DateTime.Now;

    [NotMapped] public string WorkOrderNo { get; set; } = "";
}
