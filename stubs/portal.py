#!/usr/bin/env python3
"""Stand-in for the EDI portal (edi.easipass.com), which can't be reached from here.

A small HTTP server on 127.0.0.1 that the program reaches as its http_proxy, so the portal's absolute
URLs in the code stay as they are. It serves the login page (/dataportal/login.do) and the container
pre-entry page (/dataportal/q.do) with the element ids that frm_main reads and writes. Any other POST
answers with the bytes that were posted. Usage: portal.py [port] (default 8765).
"""
import html
import secrets
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

SESSIONS = {}

MAIN = [('vslname', '船名'), ('voyage', '航次'), ('ctno', '箱号'), ('sealNoNum', '封志号'), ('sealNoNumT', '封志号(录入)'),
        ('ctnType', '箱型尺寸'), ('ctnoperCode', '箱经营人代码'), ('ctnoper', '箱经营人'), ('call_code', '卸货港代码'),
        ('call_port', '卸货港'), ('finalDestination', '目的地'), ('customsCode', '海关代码'), ('ctnStau', '装卸方式'),
        ('tare_weight', '皮重'), ('gross_weight', '总重')]
BILL = [('blno', '提单号'), ('dlver_Place_code', '交货地代码'), ('dlver_Place', '交货地'), ('packno', '件数'),
        ('packType', '包装'), ('pack_tcode', '包装代码'), ('cargo_weight', '货重'), ('measures', '尺码'),
        ('cargoDes', '货物描述'), ('mark', '麦头'), ('cargo_seq', '序号')]
SPECIAL = [('tempSet', '冷藏温度'), ('dclass', '危险品等级'), ('dpage', '危规页码'), ('undg_No', '联合国编号'),
           ('flashPoint', '闪点'), ('total_packno', '总件数'), ('total_cargo_weight', '总货重'), ('total_measures', '总尺码')]
BERTHS = [('', ''), ('WGQ2', '外高桥二期'), ('WGQ4', '外高桥四期'), ('YSD1', '洋山一期')]
# A sub-bill row: the 删除 image, then one input a cell, in the order the program fills and reads them.
SUBBILL = ['提单号', '交货地代码', '交货地', '序号', '件数', '包装代码', '包装', '货重', '尺码', '货物描述', '麦头']


def fields(items):
    return ''.join(f'<label>{label} <input type="text" id="{i}" name="{i}"></label>\n' for i, label in items)


def page(title, body):
    return f'<html><head><meta charset="utf-8"><title>{title}</title></head><body>\n{body}</body></html>'


def login_page(message=''):
    return page('EDI 登录', f'<p>{html.escape(message)}</p>\n<form method="post" action="/dataportal/login.do">\n'
                '<input type="text" id="userid" name="userid">\n<input type="password" id="password" name="password">\n'
                '<input type="submit" id="btnLogin" name="btnLogin" value="登录">\n</form>\n')


def entry_page(user):
    berth = ''.join(f'<option value="{v}">{t}</option>' for v, t in BERTHS)
    head = ''.join(f'<th>{t}</th>' for t in SUBBILL)
    row = '<tr><td><img src="del.gif" alt="删除"></td>' + '<td><input type="text"></td>' * len(SUBBILL) + '</tr>\n'
    return page('装箱单预录', f'<p id="user">用户: {html.escape(user)}</p>\n<form method="post" action="/dataportal/save.do">\n'
                + fields(MAIN) + f'<label>进箱码头 <select id="berth" name="berth">{berth}</select></label>\n'
                + fields(BILL) + fields(SPECIAL) + '<label><input type="checkbox" id="tempId" name="tempId"> 摄氏度</label>\n'
                + f'<img src="add.gif" alt="增加">\n<table id="subbills">\n<tr><th></th>{head}</tr>\n' + row * 3
                + '</table>\n<input type="submit" value="保存">\n</form>\n')


class Portal(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def answer(self, body, code=200, ctype='text/html; charset=utf-8', cookie=None):
        data = body.encode('utf-8') if isinstance(body, str) else body
        self.send_response(code)
        self.send_header('Content-Type', ctype)
        self.send_header('Content-Length', str(len(data)))
        if cookie:
            self.send_header('Set-Cookie', f'JSESSIONID={cookie}; Path=/dataportal')
        self.end_headers()
        self.wfile.write(data)

    def user(self):
        for part in self.headers.get('Cookie', '').split(';'):
            name, _, value = part.strip().partition('=')
            if name == 'JSESSIONID' and value in SESSIONS:
                return SESSIONS[value]
        return '(未登录)'

    def do_GET(self):
        path = urlsplit(self.path).path
        if path.startswith('/dataportal/login.do'):
            self.answer(login_page())
        elif path == '/dataportal/q.do':
            self.answer(entry_page(self.user()))
        else:
            self.answer(page('404', '<h1>Not Found</h1>'), 404)

    def do_POST(self):
        data = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        if urlsplit(self.path).path.startswith('/dataportal/login.do'):
            form = parse_qs(data.decode('utf-8'))
            user = form.get('userid', [''])[0]
            if not user or not form.get('password', [''])[0]:
                self.answer(login_page('请输入用户名和密码.'))
                return
            session = secrets.token_hex(16)
            SESSIONS[session] = user
            self.answer(page('EDI', f'<p id="welcome">欢迎, {html.escape(user)}</p>\n'), cookie=session)
        else:
            self.answer(data, ctype='text/plain')


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    ThreadingHTTPServer(('127.0.0.1', port), Portal).serve_forever()
