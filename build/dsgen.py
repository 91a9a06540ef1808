#!/usr/bin/env python3
"""Generate a typed DataSet from an .xsd with Mono's `xsd /dataset`, in the form the tree uses:
every class partial, tables derive from TypedTableBase<TRow>, column properties public; members
that hand-kept pieces (other .cs files of the same part) already declare are left out.

usage: dsgen.py path/to/X.xsd Namespace [out.cs] [--pieces file.cs ...] [--scan-dir DIR]
  --scan-dir DIR: every .cs under DIR (except out.cs) that declares `partial class X` is a piece.
"""
import os, re, subprocess, sys, tempfile, shutil


def strip_comments_and_strings(t):
    """Same length text with comments and string/char literal contents blanked."""
    out = list(t)
    i, n = 0, len(t)
    while i < n:
        c = t[i]
        if t.startswith('//', i):
            j = t.find('\n', i)
            j = n if j < 0 else j
            for k in range(i, j): out[k] = ' '
            i = j
        elif t.startswith('/*', i):
            j = t.find('*/', i + 2)
            j = n if j < 0 else j + 2
            for k in range(i, j):
                if out[k] != '\n': out[k] = ' '
            i = j
        elif t.startswith('@"', i):
            j = i + 2
            while j < n:
                if t[j] == '"' and j + 1 < n and t[j + 1] == '"': j += 2; continue
                if t[j] == '"': break
                j += 1
            for k in range(i + 2, j): out[k] = ' ' if out[k] != '\n' else '\n'
            i = j + 1
        elif c == '"' or c == "'":
            j = i + 1
            while j < n and t[j] != c:
                if t[j] == '\\': j += 1
                j += 1
            for k in range(i + 1, j): out[k] = ' '
            i = j + 1
        else:
            i += 1
    return ''.join(out)


TYPE_RE = re.compile(r'\b(class|struct|interface|enum)\s+([A-Za-z_][A-Za-z0-9_]*)')


def header_key(header):
    """Key of a member from the text before its body."""
    h = re.sub(r'\[[^\]]*\]', ' ', header)  # attributes (simple)
    h = ' '.join(h.split())
    m = TYPE_RE.search(h)
    if m and '(' not in h.split(m.group(0))[0]:
        return ('type', m.group(2))
    if re.search(r'\bdelegate\b', h):
        m = re.search(r'([A-Za-z_][A-Za-z0-9_]*)\s*(<[^>]*>)?\s*\(', h)
        return ('delegate', m.group(1) if m else h)
    if re.search(r'\bevent\b', h):
        return ('member', re.findall(r'[A-Za-z_][A-Za-z0-9_]*', h.split('=')[0])[-1])
    pre = h.split('=>')[0]
    eq = pre.find('=')
    par = pre.find('(')
    if par >= 0 and (eq < 0 or par < eq):
        name = re.findall(r'[A-Za-z_][A-Za-z0-9_]*', pre[:par])
        name = name[-1] if name else '?'
        if name == 'operator' or 'operator' in pre[:par]:
            return ('op', pre[:par].strip())
        depth, count, inner = 0, 0, ''
        j = par
        for ch in pre[par:]:
            if ch in '(<[': depth += 1
            elif ch in ')>]':
                depth -= 1
                if depth == 0: break
            elif ch == ',' and depth == 1: count += 1
            if depth >= 1: inner += ch
        nparams = 0 if inner.strip('( ') == '' else count + 1
        return ('method', name, nparams)
    if 'this[' in pre.replace(' ', ''):
        return ('member', 'this[]')
    base = pre.split('=')[0] if eq >= 0 else pre
    ids = re.findall(r'[A-Za-z_][A-Za-z0-9_]*', base)
    return ('member', ids[-1] if ids else '?')


def scan(text, clean, start, end, depth_path):
    """Members of a type body between start and end (exclusive of braces). Returns list of
    dicts: key, start, end (text span incl. leading attrs/comments), header, children."""
    items = []
    i = start
    seg_start = start
    while i < end:
        # skip whitespace
        while i < end and clean[i] in ' \t\r\n': i += 1
        if i >= end: break
        seg_start = i
        # read header until { ; or =  (track parens/brackets)
        j = i
        depth = 0
        header_end = None
        kind_end = None
        while j < end:
            ch = clean[j]
            if ch in '([': depth += 1
            elif ch in ')]': depth -= 1
            elif depth == 0 and ch == ';':
                kind_end = ('semi', j); break
            elif depth == 0 and ch == '{':
                kind_end = ('brace', j); break
            elif depth == 0 and ch == '=' and clean[j + 1] != '=' and clean[j - 1] not in '=!<>':
                kind_end = ('eq', j); break
            j += 1
        if kind_end is None: break
        kind, pos = kind_end
        header = text[seg_start:pos]
        children = None
        if kind == 'semi':
            mend = pos + 1
        elif kind == 'eq':
            # initializer or expression body: up to ; at depth 0 (braces counted)
            k, d = pos, 0
            while k < end:
                ch = clean[k]
                if ch in '({[': d += 1
                elif ch in ')}]': d -= 1
                elif ch == ';' and d == 0: break
                k += 1
            mend = k + 1
        else:
            # matching brace
            k, d = pos, 0
            while k < end:
                ch = clean[k]
                if ch == '{': d += 1
                elif ch == '}':
                    d -= 1
                    if d == 0: break
                k += 1
            mend = k + 1
            # property with initializer after } : `{ get; set; } = x;`
            m = re.match(r'\s*=[^;]*;', clean[mend:end])
            if m and '(' not in header: mend += m.end()
        key = header_key(clean[seg_start:pos])
        item = dict(key=key, start=seg_start, end=mend, header=header, body=pos if kind == 'brace' else None)
        if key[0] == 'type' and kind == 'brace':
            item['children'] = scan(text, clean, pos + 1, mend - 1, depth_path + [key[1]])
        items.append(item)
        i = mend
    return items


def parse_file(text):
    clean = strip_comments_and_strings(text)
    # file-scoped or block namespace: scan whole text; namespace blocks recurse as types
    return clean, scan_ns(text, clean, 0, len(text))


def scan_ns(text, clean, start, end):
    result = []
    for it in scan(text, clean, start, end, []):
        h = ' '.join(re.sub(r'\[[^\]]*\]', ' ', clean[it['start']:it['end']]).split()[:2])
        if re.match(r'namespace\b', ' '.join(it['header'].split()).lstrip()) or \
           re.search(r'(^|\s)namespace\s', clean[it['start']:it['body'] or it['end']]):
            if it['body'] is not None:
                result.extend(scan_ns(text, clean, it['body'] + 1, it['end'] - 1))
            continue
        result.append(it)
    return result


def collect(items, path, out):
    """Map of type path -> (set of member keys, set of attribute names on the type's header)."""
    for it in items:
        if it['key'][0] == 'type':
            p = path + (it['key'][1],)
            keys, attrs = out.setdefault(p, (set(), set()))
            attrs.update(attr_names(it['header']))
            for ch in it.get('children') or []:
                keys.add(ch['key'])
            collect(it.get('children') or [], p, out)
    return out


def attr_names(header):
    names = set()
    for a in re.findall(r'\[([^\]]*)\]', header):
        for part in a.split(','):
            m = re.match(r'\s*(?:global::)?([A-Za-z0-9_.]+)', part)
            if m:
                n = m.group(1).split('.')[-1]
                if n.endswith('Attribute'): n = n[:-len('Attribute')]
                names.add(n)
    return names


def transform(gen):
    """Mono's output -> partial classes over TypedTableBase<TRow>."""
    gen = re.sub(r'public class (\w+)DataTable : System\.Data\.DataTable, System\.Collections\.IEnumerable',
                 r'public partial class \1DataTable : System.Data.TypedTableBase<\1Row>', gen)
    gen = re.sub(r'\bpublic class\b', 'public partial class', gen)
    gen = re.sub(r'internal (\w+DataTable)\(\) : \s*base\("([^"]*)"\) \{',
                 r'public \1() {\n                this.TableName = "\2";', gen)
    gen = re.sub(r'internal (\w+DataTable)\(System\.Data\.DataTable table\) : \s*base\(table\.TableName\) \{',
                 r'internal \1(System.Data.DataTable table) {\n                this.TableName = table.TableName;', gen)
    gen = re.sub(r'internal System\.Data\.DataColumn (\w+Column) \{', r'public System.Data.DataColumn \1 {', gen)
    # TypedTableBase<T> enumerates its rows itself
    gen = re.sub(r'\n\s*public System\.Collections\.IEnumerator GetEnumerator\(\) \{\s*return this\.Rows\.GetEnumerator\(\);\s*\}\s*\n', '\n', gen)
    # Mono prefixes a table named "Table" with "_"; VS keeps the name (TableDataTable, TableRow).
    if 'TableName = "Table"' in gen:
        gen = re.sub(r'\b_Table', 'Table', gen)
        gen = re.sub(r'\b(Add|Remove|New|Get|ShouldSerialize|table|parent)_Table', r'\1Table', gen)
    return gen


def main():
    args = sys.argv[1:]
    pieces, scan_dir = [], None
    if '--pieces' in args:
        k = args.index('--pieces'); pieces = args[k + 1:]; args = args[:k]
    if '--scan-dir' in args:
        k = args.index('--scan-dir'); scan_dir = args[k + 1]; args = args[:k] + args[k + 2:]
    xsd, ns = args[0], args[1]
    name = os.path.splitext(os.path.basename(xsd))[0]
    out = args[2] if len(args) > 2 else os.path.join(os.path.dirname(xsd), name + '.Designer.cs')
    if scan_dir:
        for root, _, files in os.walk(scan_dir):
            if '/bin' in root or '/obj' in root: continue
            for f in files:
                p = os.path.join(root, f)
                if f.endswith('.cs') and os.path.abspath(p) != os.path.abspath(out):
                    t = open(p, encoding='utf-8-sig').read()
                    if re.search(r'partial\s+class\s+' + re.escape(name) + r'\b', t):
                        pieces.append(p)
    tmp = tempfile.mkdtemp()
    shutil.copy(xsd, tmp)
    r = subprocess.run(['xsd', os.path.basename(xsd), '/dataset', '/namespace:' + ns], cwd=tmp,
                       capture_output=True, text=True)
    gfile = os.path.join(tmp, name + '.cs')
    if not os.path.exists(gfile):
        sys.exit('xsd failed:\n' + r.stdout + r.stderr)
    gen = transform(open(gfile, encoding='utf-8-sig').read())
    shutil.rmtree(tmp)
    known = {}
    for p in pieces:
        t = open(p, encoding='utf-8-sig').read()
        _, items = parse_file(t)
        collect(items, (), known)
    removed = []
    if known:
        clean, items = parse_file(gen)
        cuts = []  # (start, end, replacement)

        def walk(items, path):
            for it in items:
                if it['key'][0] != 'type': continue
                p = path + (it['key'][1],)
                # a whole nested type that no piece declares: keep; else drop members it declares
                if p in known:
                    keys, attrs = known[p]
                    # attributes the piece already carries
                    hdr = gen[it['start']:it['body']]
                    for a in re.finditer(r'\[([^\]]*)\]\s*', hdr):
                        n = attr_names('[' + a.group(1) + ']')
                        if n & attrs:
                            cuts.append((it['start'] + a.start(), it['start'] + a.end(), ''))
                    # base list: a piece may name extra interfaces; generated base stays
                    for ch in it.get('children') or []:
                        if ch['key'] in keys and ch['key'][0] != 'type':
                            cuts.append((ch['start'], ch['end'], ''))
                            removed.append('.'.join(p) + ':' + str(ch['key']))
                    walk(it.get('children') or [], p)
        walk(items, ())
        cuts.sort(reverse=True)
        for s, e, rep in cuts:
            gen = gen[:s] + rep + gen[e:]
    gen = re.sub(r'\n(\s*\n)+', '\n\n', gen)
    head = ('// Generated from %s with Mono\'s `xsd /dataset`, then: classes partial, tables over\n'
            '// TypedTableBase<TRow>, column properties public%s.\n' %
            (os.path.basename(xsd), '; members the hand-kept pieces declare left out' if known else ''))
    open(out, 'w', encoding='utf-8').write(head + gen)
    print('wrote', out, 'pieces:', len(pieces), 'removed:', len(removed))
    for r_ in removed: print('  -', r_)


if __name__ == '__main__':
    main()
