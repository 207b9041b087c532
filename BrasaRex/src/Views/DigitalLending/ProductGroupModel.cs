/*
 * Keeps one product group list in a static field that all callers share; it starts empty, and any
 * caller can replace it.
 */
using BrasaRex.DTO.DigitalLending;

namespace BrasaRex.Views.DigitalLending {
    public class ProductGroupModel {
        private static DGLProductGroupList _Current = new DGLProductGroupList();

        public static DGLProductGroupList Current {
            get {
                return _Current;
            }
            set {
                // There is no null check, so a null assigned here is what later reads get.
                _Current= value;
            }
        }
    }
}
