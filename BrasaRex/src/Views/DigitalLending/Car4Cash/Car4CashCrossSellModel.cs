/*
 * Keeps one process-wide instance, created by the static constructor, whose IsCrossSell flag any
 * caller can read or set through Instance.
 */
namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public sealed class Car4CashCrossSellModel
    {
        private static readonly Car4CashCrossSellModel instance;
        static Car4CashCrossSellModel()
        {
            instance = new Car4CashCrossSellModel();
        }

        private Car4CashCrossSellModel()
        {
        }

        public static Car4CashCrossSellModel Instance
        {
            get { return instance; }
        }

        public bool IsCrossSell { get; set; }
    }
}
