/*
 * Holds one shared detail model in a static property, which any caller can replace; the model
 * groups a current application, an application list, an image file and an IFin application list.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.IFin;
using System.Collections.Generic;

namespace BrasaRex.Views.DigitalLending {
    public class RegisterStatusDetailModel {
        #region --- PUBLIC PROPERTIES ---

        private static RegisterStatusDetailModel _Current = new RegisterStatusDetailModel();
        public static RegisterStatusDetailModel Current
        {
            get { return _Current; }
            set { _Current = value; }
        }

        /// <summary>
        /// This is null until assigned, unlike ApplicationList.
        /// </summary>
        public DGLApplicationEntity ApplicationCurrent { get; set; }

        /// <summary>
        /// It starts as an empty list, so reads before any assignment find no entries instead of
        /// null.
        /// </summary>
        public List<DGLApplicationEntity> ApplicationList { get; set; } = new List<DGLApplicationEntity>();

        public RegisterStatusImageFileModel ImageFileCurrent { get; set; }
        public ListIFinApplication IFinApplicationList { get; set; }

        #endregion
    }
}
