/*
 * Type with only an integer Id and no other data.
 */
namespace cmsbeta5.Models
{
    public class Ass
    {
        public int Id { get; set; }
    }
}
