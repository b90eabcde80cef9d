/*
 * An object that validates itself by reporting into a validation context.
 */
namespace Hive.Validation
{ 
    public interface IValidatable
    {
        void Validate(IValidationContext context);
    }
}
