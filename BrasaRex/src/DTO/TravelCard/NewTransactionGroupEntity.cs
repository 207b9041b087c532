/*
 * Observable collection that groups items under a key stored as TransactionMonth.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrasaRex.DTO.TravelCard
{
    public class NewTransactionGroupEntity<K, T> : ObservableCollection<T>
    {
        public K TransactionMonth { get; private set; }
        public NewTransactionGroupEntity(K key, IEnumerable<T> items)
        {
            TransactionMonth = key;
            // Adds through the inner Items list, which bypasses ObservableCollection's
            // notifications, so no CollectionChanged events fire during construction; a null items
            // argument throws here.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
