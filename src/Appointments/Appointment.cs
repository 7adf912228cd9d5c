/*
 * Appointment row stored by EF Core; CustomerName and Plate are NotMapped, so they are kept only
 * in memory.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvaTro.Appointments;

public class Appointment
{
    public int Id { get; set; }
    public int CustomerId { get; set; }
    public int VehicleId { get; set; }
    public DateTime AppointmentAt { get; set; } = DateTime.Now;

    [NotMapped] public string CustomerName { get; set; } = "";
    [NotMapped] public string Plate { get; set; } = "";
}
