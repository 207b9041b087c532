/*
 * Extension methods on a flow string forward page views, events and elements to PrinoMex.Current,
 * skipping any call with a null argument.
 */
using BrasaRex.DTO;
using BrasaRex.Models.ModelEntity;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System.Numerics;

namespace BrasaRex.Views.Common
{
    public static class AnalyticExtension
    {
        /// <summary>
        /// Unlike the two methods below, this one passes the page tag before the flow.
        /// </summary>
        public static void PostPage(this string flow, string pageTag)
        {
            if (flow != null && pageTag != null)
                PrinoMex.Current.PostPageView(pageTag, flow);
        }

        public static void PostEvent(this string flow, string eventTag, string eventValue)
        {
            if (flow != null && eventTag != null && eventValue != null)
                PrinoMex.Current.PostEvent(flow, eventTag, eventValue);
        }

        public static void PostElement(this string flow, string elementTag, string elementValue)
        {
            if (flow != null && elementTag != null && elementValue != null)
                PrinoMex.Current.PostElement(flow, elementTag, elementValue);
        }

        /// <summary>
        /// A null entity gets the generic unexpected-error text with a fixed suffix; otherwise its
        /// ErrorMessage is returned as is, even when that is null.
        /// </summary>
        public static string GetFailEventValue(this BaseEntity entity)
        {
            if(entity != null)
            {
                return entity.ErrorMessage;
            }
            return $"{StringResources.error_message_unexpected} (X12)";
        }
    }
}
