/*
 * Declares an attribute with no members, so it carries no data beyond its presence.
 */
using System;

namespace Selratia.Domain.Constants;

public class DInjectAttribute : Attribute;
