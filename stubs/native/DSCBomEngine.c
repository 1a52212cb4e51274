/* Stand-in for the host's native formula evaluator (DSCBomEngine): evaluateFormula. */
#include <stdint.h>

/*
 * Grammar (recursive descent):
 *   expr    := term (('+' | '-') term)*
 *   term    := unary (('*' | '/') unary)*
 *   unary   := '-' unary | primary
 *   primary := number | name | '(' expr ')'
 * A name is a whole identifier (letters, digits, '_', any non-ASCII character; not starting
 * with a digit), as the XML element names of the report data are, and must be one of the
 * variables.
 */

typedef struct
{
    const uint16_t *p;
    const uint16_t **names;
    const double *values;
    int count;
    int error;
} Parser;

static double parse_expr(Parser *ps);

static void skip_spaces(Parser *ps)
{
    while (*ps->p == ' ' || *ps->p == '\t' || *ps->p == '\r' || *ps->p == '\n')
        ps->p++;
}

static int is_digit(uint16_t c)
{
    return c >= '0' && c <= '9';
}

static int is_name_start(uint16_t c)
{
    return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_' || c >= 0x80;
}

static int is_name_char(uint16_t c)
{
    return is_name_start(c) || is_digit(c);
}

/* Digits with an optional '.' fraction; built as digits / 10^n so "0.3" is exactly 0.3. */
static double parse_number(Parser *ps)
{
    double mantissa = 0.0;
    double divisor = 1.0;
    int digits = 0;

    while (is_digit(*ps->p))
    {
        mantissa = mantissa * 10.0 + (*ps->p++ - '0');
        digits++;
    }
    if (*ps->p == '.')
    {
        ps->p++;
        while (is_digit(*ps->p))
        {
            mantissa = mantissa * 10.0 + (*ps->p++ - '0');
            divisor *= 10.0;
            digits++;
        }
    }
    if (digits == 0)
        ps->error = 1;
    return mantissa / divisor;
}

static double parse_name(Parser *ps)
{
    const uint16_t *start = ps->p;
    int length, i, k;

    while (is_name_char(*ps->p))
        ps->p++;
    length = (int)(ps->p - start);

    for (i = 0; i < ps->count; i++)
    {
        const uint16_t *name = ps->names[i];
        if (name == 0)
            continue;
        for (k = 0; k < length && name[k] == start[k]; k++)
            ;
        if (k == length && name[k] == 0)
            return ps->values[i];
    }
    ps->error = 1;
    return 0.0;
}

static double parse_primary(Parser *ps)
{
    double value;

    skip_spaces(ps);
    if (*ps->p == '(')
    {
        ps->p++;
        value = parse_expr(ps);
        skip_spaces(ps);
        if (*ps->p != ')')
        {
            ps->error = 1;
            return 0.0;
        }
        ps->p++;
        return value;
    }
    if (is_digit(*ps->p) || *ps->p == '.')
        return parse_number(ps);
    if (is_name_start(*ps->p))
        return parse_name(ps);
    ps->error = 1;
    return 0.0;
}

static double parse_unary(Parser *ps)
{
    skip_spaces(ps);
    if (*ps->p == '-')
    {
        ps->p++;
        return -parse_unary(ps);
    }
    return parse_primary(ps);
}

static double parse_term(Parser *ps)
{
    double value = parse_unary(ps);

    while (!ps->error)
    {
        uint16_t op;
        double right;

        skip_spaces(ps);
        op = *ps->p;
        if (op != '*' && op != '/')
            break;
        ps->p++;
        right = parse_unary(ps);
        if (op == '*')
            value *= right;
        else if (right == 0.0)
            ps->error = 1;
        else
            value /= right;
    }
    return value;
}

static double parse_expr(Parser *ps)
{
    double value = parse_term(ps);

    while (!ps->error)
    {
        uint16_t op;

        skip_spaces(ps);
        op = *ps->p;
        if (op != '+' && op != '-')
            break;
        ps->p++;
        if (op == '+')
            value += parse_term(ps);
        else
            value -= parse_term(ps);
    }
    return value;
}

/*
 * formula and the variable names are UTF-16 and zero-terminated; values[i] belongs to
 * variables[i]. Returns 1 and sets *result when the whole formula evaluates, else 0 (syntax
 * error, unknown name, division by zero, or a result that is not finite).
 */
int evaluateFormula(const uint16_t *formula, const uint16_t **variables, const double *values, int count, double *result)
{
    Parser ps;
    double value;

    *result = 0.0;
    if (formula == 0)
        return 0;

    ps.p = formula;
    ps.names = variables;
    ps.values = values;
    ps.count = (variables == 0 || values == 0) ? 0 : count;
    ps.error = 0;

    value = parse_expr(&ps);
    skip_spaces(&ps);
    if (ps.error || *ps.p != 0 || value != value || value - value != 0.0)
        return 0;

    *result = value;
    return 1;
}
