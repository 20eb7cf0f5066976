/*
 * Holds the display data for one weekday as a bindable object: which day it is, a name, a
 * working-hours string and a today flag. Each setter compares the new value with the stored one
 * and raises PropertyChanged only when they differ, so bound views refresh only on a real change.
 */
using System;
using Prism.Mvvm;

namespace Infrastructure.Models.UI;

public class DayOfWeekModel : BindableBase
{
    private DayOfWeek _day;
    private string _name;
    private string _workingHours;
    private bool _isToday;

    public DayOfWeek Day
    {
        get => _day;
        set
        {
            if (_day == value)
            {
                return;
            }

            _day = value;
            OnPropertyChanged(nameof(Day));
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            // The ordinal comparison makes a change that only differs in letter case count as a
            // change. Null compared with null counts as equal and raises nothing.
            if (string.Equals(_name, value, StringComparison.Ordinal))
            {
                return;
            }

            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public string WorkingHours
    {
        get => _workingHours;
        set
        {
            if (string.Equals(_workingHours, value, StringComparison.Ordinal))
            {
                return;
            }

            _workingHours = value;
            OnPropertyChanged(nameof(WorkingHours));
        }
    }

    public bool IsToday
    {
        get => _isToday;
        set
        {
            if (_isToday == value)
            {
                return;
            }

            _isToday = value;
            OnPropertyChanged(nameof(IsToday));
        }
    }
}
