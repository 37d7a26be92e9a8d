/*
 * Wraps a value together with a list of validation rules. Setting Value does not validate. Only
 * Validate runs each rule's Check against the current Value, collects the messages of failing
 * rules into Errors and sets IsValid, and both raise change notifications. The two rules cast the
 * value to string, so any non-string value fails both.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace InventoryMobil.ViewModel
{
    internal class ValidateRouter
    {
    }
    //============================================================================================
    // ObservableObject implements INotifyPropertyChanged interface and provides helper methods... 
    //============================================================================================
    public class ValidatableObject<T> : ObservableObject
    {
        private IEnumerable<string> _errors;
        private bool _isValid;
        private T _value;

        public IEnumerable<string> Errors
        {
            get => _errors;
            private set => SetProperty(ref _errors, value);
        }

        public bool IsValid
        {
            get => _isValid;
            private set => SetProperty(ref _isValid, value);
        }

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        /// <summary>
        /// Rules are checked in list order, and their messages appear in Errors in that order.
        /// </summary>
        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();
        public ValidatableObject()
        {
            // An object starts valid with no errors until Validate is first called.
            _isValid = true;
            _errors = Enumerable.Empty<string>();
        }

        public bool Validate()
        {
            Errors = Validations
                .Where(v => !v.Check(Value))
                .Select(v => v.ValidationMessage)
                .ToArray() ?? Enumerable.Empty<string>();
            // For example, with two rules of which one fails, Errors holds one message and IsValid
            // becomes false.
            IsValid = !Errors.Any();

            return IsValid;
        }
    }
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            var str = value as string;
            // Null, empty and whitespace-only strings all fail.
            return str != null && !string.IsNullOrWhiteSpace(str);
        }
    }
    public class EmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            var str = value as string;
            return str != null && _regex.IsMatch(str);
        }

        private readonly Regex _regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
    }
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}//end namesspace
