/*
 * Plain holder for a validation request's business object type, its single or multiple property
 * names, and a hash code.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base {
	internal class ValidationRequestQueueItem {
		internal Type BusinessObjectType;
		internal string PropertyName;
		internal IEnumerable<string> PropertyNames;
		internal int HashCode;
	}
}
