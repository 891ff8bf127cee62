/*
 * Two bindable name holders, one for a payment type and one for a store feature. Their ToString
 * returns the object's JSON, so a TypeName of Cash gives {"TypeName":"Cash"}.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class PaymentType : BindableBase
    {
        string typeName;
        public string TypeName
        {
            get { return typeName; }
            set { SetProperty(ref typeName, value); }
        }
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
    /// <summary>
    /// Works like PaymentType but holds a feature name; for example, FeatureName Wifi serializes to
    /// {"FeatureName":"Wifi"}.
    /// </summary>
    public class Feature : BindableBase
    {
        string featureName;
        public string FeatureName
        {
            get { return featureName; }
            set { SetProperty(ref featureName, value); }
        }
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
