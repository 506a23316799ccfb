/*
 * Generic CRUD contract over items of type T keyed by U; Update takes the old id as a string, not
 * as U.
 */
using System.Collections.Generic;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.Contracts
{
    public interface IComp<T, U>
    {
        List<T> Get();
        T Get(U id);
        
        MethodResult Create(T item);
        MethodResult Update(string oldId, T item);
        MethodResult Delete(U id);
    }    
}
