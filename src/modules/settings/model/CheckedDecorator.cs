/*
 * Pairs values with a checked flag. CheckedDecorator wraps any object, starts unchecked and shows
 * a fixed label as its text, while PaymentCheck pairs a tinyPayment with a flag.
 */
using torsaTo.webservice.orders;

namespace torsaTo.modules.settings.model
{
    public class CheckedDecorator<T>
    {
        private T obj;

        public CheckedDecorator(T obj)
        {
            this.obj = obj;
            IsChecked = false;
        }

        public T Object
        {
            get { return obj; }
        }

        public bool IsChecked { get; set; }

        public override string ToString()
        {
            return "Wybierz";
        }
    }

    public class PaymentCheck
    {
        public tinyPayment Payment { get; set; }
        public bool Check { get; set; }

        /// <summary>
        /// Builds a payment that carries only the wrapped payment's id.
        /// </summary>
        public payment getPayment()
        {
            return new payment
            {
                id = Payment.id
            };
        }
    }
}
